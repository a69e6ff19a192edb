/*
 * Header-control notification record holding the affected item index, the mouse button and a
 * pointer to an HDItem-style record.
 */
using System;
using System.Web;

namespace SelraRio.Windows.Forms
{
    internal struct NMHeader
    {
        internal NMHdr hdr;
        internal int iItem;
        internal int iButton;
        internal IntPtr pitem;
    }
}
