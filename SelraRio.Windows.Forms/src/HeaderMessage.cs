/*
 * Header control message numbers, each the base 4608 plus an offset, sent to a header window to
 * query or change its items, layout, images, column order and filters.
 */
using System.Web;

namespace SelraRio.Windows.Forms
{
    public enum HeaderMessage
    {
        HDM_BASE = 4608,
        /// <summary>
        /// Offset 0, so it shares its number with HDM_BASE.
        /// </summary>
        HDM_GETITEMCOUNT = 4608,
        HDM_INSERTITEMA = 4609,
        HDM_DELETEITEM = 4610,
        HDM_GETITEMA = 4611,
        HDM_SETITEMA = 4612,
        HDM_LAYOUT = 4613,
        HDM_HITTEST = 4614,
        HDM_GETITEMRECT = 4615,
        HDM_SETIMAGELIST = 4616,
        HDM_GETIMAGELIST = 4617,
        /// <summary>
        /// A-suffixed messages carry ANSI text and W-suffixed ones Unicode text; e.g. HDM_GETITEMW
        /// is 4608 + 11 = 4619.
        /// </summary>
        HDM_INSERTITEMW = 4618,
        HDM_GETITEMW = 4619,
        HDM_SETITEMW = 4620,
        HDM_ORDERTOINDEX = 4623,
        HDM_CREATEDRAGIMAGE = 4624,
        HDM_GETORDERARRAY = 4625,
        HDM_SETORDERARRAY = 4626,
        HDM_SETHOTDIVIDER = 4627,
        HDM_SETBITMAPMARGIN = 4628,
        HDM_GETBITMAPMARGIN = 4629,
        HDM_SETFILTERCHANGETIMEOUT = 4630,
        HDM_EDITFILTER = 4631,
        HDM_CLEARFILTER = 4632
    }
}
