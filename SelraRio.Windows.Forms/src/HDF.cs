/*
 * Format bits for one header control column, set in the fmt field of HDItem to choose alignment,
 * sort arrow, image and text display.
 */
using System.Web;

namespace SelraRio.Windows.Forms
{
    public enum HDF : uint
    {
        LEFT = 0,
        RIGHT = 1,
        CENTER = 2,
        JUSTIFYMASK = 3,
        /// <summary>
        /// 65535 minus the two justify bits (3) gives 65532, so ANDing with it clears the alignment
        /// and keeps the other low 16 bits.
        /// </summary>
        NOJUSTIFY = 65532,
        RTLREADING = 4,
        SORTDOWN = 512,
        SORTUP = 1024,
        SORTED = 1536,
        NOSORT = 63999,
        IMAGE = 2048,
        BITMAP_ON_RIGHT = 4096,
        BITMAP = 8192,
        STRING = 16384,
        OWNERDRAW = 32768
    }
}
