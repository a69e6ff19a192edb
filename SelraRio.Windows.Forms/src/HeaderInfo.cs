/*
 * Same mask bits as HDI under HDI_-prefixed names, for HeaderItem.mask; combine them to ask for
 * several fields, e.g. HDI_TEXT | HDI_FORMAT is 6.
 */
using System.Web;

namespace SelraRio.Windows.Forms
{
    public enum HeaderInfo
    {
        HDI_WIDTH = 1,
        HDI_HEIGHT = HeaderInfo.HDI_WIDTH,
        HDI_TEXT = 2,
        HDI_FORMAT = 4,
        HDI_LPARAM = 8,
        HDI_BITMAP = 16,
        HDI_IMAGE = 32,
        HDI_DI_SETITEM = 64,
        HDI_ORDER = 128,
        HDI_FILTER = 256
    }
}
