/*
 * Same layout as HDItem but typed with HeaderInfo and HeaderFormat, so its field order must also
 * match the native header item record.
 */
using System;
using System.Runtime.InteropServices;
using System.Web;

namespace SelraRio.Windows.Forms
{
    public struct HeaderItem
    {
        public HeaderInfo mask;
        public int cxy;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string pszText;
        public IntPtr hbm;
        /// <summary>
        /// Size of the pszText buffer in characters when text is read back from the control.
        /// </summary>
        public int cchTextMax;
        public HeaderFormat fmt;
        public int lParam;

        public int iImage;
        public int iOrder;
        public uint type;
        public IntPtr pvFilter;
    }
}
