/*
 * Custom-draw notification record; it starts with NMHdr so a received pointer can be read as the
 * header first and then as this full record.
 */
using System;
using System.Web;

namespace SelraRio.Windows.Forms
{
    internal struct NMCUSTOMDRAW
    {
        internal NMHdr hdr;
        internal int dwDrawStage;
        internal IntPtr hdc;
        internal Rect rc;
        /// <summary>
        /// Item index or identifier, pointer-sized to match the native field.
        /// </summary>
        internal IntPtr dwItemSpec;
        internal int uItemState;
        internal IntPtr lItemlParam;
    }
}
