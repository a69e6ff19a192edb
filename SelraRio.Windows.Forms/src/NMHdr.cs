/*
 * Header at the start of each notification record: the sending window, its control id and the
 * notification code.
 */
using System;
using System.Web;

namespace SelraRio.Windows.Forms
{
    internal struct NMHdr
    {
        internal IntPtr hwndFrom;
        internal IntPtr idFrom;
        internal int code;
    }
}
