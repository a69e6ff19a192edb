/*
 * Same format bits as HDF under HDF_-prefixed names, used by HeaderItem.fmt; values combine with
 * |, e.g. HDF_STRING | HDF_CENTER is 16384 + 2 = 16386.
 */
using System.Web;

namespace SelraRio.Windows.Forms
{
    public enum HeaderFormat
    {
        HDF_LEFT = 0,
        HDF_RIGHT = 1,
        HDF_CENTER = 2,
        HDF_JUSTIFYMASK = 3,
        HDF_NOJUSTIFY = 65532,
        HDF_RTLREADING = 4,
        HDF_SORTDOWN = 512,
        HDF_SORTUP = 1024,
        HDF_SORTED = 1536,
        /// <summary>
        /// 65535 minus HDF_SORTED (1536) gives 63999, so ANDing with it clears both sort arrows.
        /// </summary>
        HDF_NOSORT = 63999,
        HDF_IMAGE = 2048,
        HDF_BITMAP_ON_RIGHT = 4096,
        HDF_BITMAP = 8192,
        HDF_STRING = 16384,
        HDF_OWNERDRAW = 32768
    }
}
