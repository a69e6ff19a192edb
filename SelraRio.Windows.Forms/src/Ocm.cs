/*
 * Reflected control messages, each a standard window message number plus 8192, so a parent can
 * pass a child's message back to the child without clashing with ordinary messages.
 */
using System.Web;

namespace SelraRio.Windows.Forms
{
    internal enum Ocm
    {
        /// <summary>
        /// Adding this base keeps the reflected numbers apart from the originals, e.g. NOTIFY is 78
        /// + 8192 = 8270.
        /// </summary>
        BaseWindowMessage = 8192, // 0x00002000
        COMMAND = 273 + BaseWindowMessage, // 0x00002111
        CTLCOLORBTN = 309 + BaseWindowMessage, // 0x00002135
        CTLCOLOREDIT = 307 + BaseWindowMessage, // 0x00002133
        CTLCOLORDLG = 310 + BaseWindowMessage, // 0x00002136
        CTLCOLORLISTBOX = 308 + BaseWindowMessage, // 0x00002134
        CTLCOLORMSGBOX = 306 + BaseWindowMessage, // 0x00002132
        CTLCOLORSCROLLBAR = 311 + BaseWindowMessage, // 0x00002137
        CTLCOLORSTATIC = 312 + BaseWindowMessage, // 0x00002138
        CTLCOLOR = 25 + BaseWindowMessage, // 0x00002019

        DRAWITEM = 43 + BaseWindowMessage, // 0x0000202B
        MEASUREITEM = 44 + BaseWindowMessage, // 0x0000202C
        DELETEITEM = 45 + BaseWindowMessage, // 0x0000202D
        VKEYTOITEM = 46 + BaseWindowMessage, // 0x0000202E
        CHARTOITEM = 47 + BaseWindowMessage, // 0x0000202F
        COMPAREITEM = 57 + BaseWindowMessage, // 0x00002039
        HSCROLL = 276 + BaseWindowMessage, // 0x00002114
        VSCROLL = 277 + BaseWindowMessage, // 0x00002115

        PARENTNOTIFY = 528 + BaseWindowMessage, // 0x00002210
        /// <summary>
        /// Reflected form of the notify message, whose lParam points to an NMHdr-headed record such
        /// as NMHeader or NMCUSTOMDRAW.
        /// </summary>
        NOTIFY = 78 + BaseWindowMessage, // 0x0000204E
    }
}
