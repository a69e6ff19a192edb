/*
 * Common notification codes carried in NMHdr.code; they count down from 0, so every code other
 * than FIRST is negative.
 */
using System.Web;

namespace SelraRio.Windows.Forms
{
    internal enum NM
    {
        FIRST = 0,
        OUTOFMEMORY = -1,
        CLICK = -2,
        DBLCLK = -3,
        RETURN = -4,
        RCLICK = -5,
        RDBLCLK = -6,
        SETFOCUS = -7,
        KILLFOCUS = -8,
        /// <summary>
        /// Arrives with an NMCUSTOMDRAW record so the owner can take part in drawing the control.
        /// </summary>
        CUSTOMDRAW = -12,
        HOVER = -13,
        NCHITTEST = -14,
        KEYDOWN = -15,
        RELEASEDCAPTURE = -16,
        SETCURSOR = -17,
        CHAR = -18,
        TOOLTIPSCREATED = -19,
        LDOWN = -20,
        RDOWN = -21,
        THEMECHANGED = -22
    }
}
