/*
 * Mask bits naming which fields of a list-view item record are valid; [Flags] allows combining,
 * e.g. LVIF_TEXT | LVIF_STATE is 1 + 8 = 9.
 */
using System;
using System.Web;

namespace SelraRio.Windows.Forms
{
    [Flags]
    public enum ListViewItemFlag : uint
    {
        LVIF_TEXT = 1,
        LVIF_IMAGE = 2,
        LVIF_PARAM = 4,
        LVIF_STATE = 8,
        LVIF_INDENT = 16,
        LVIF_NORECOMPUTE = 2048
    }
}
