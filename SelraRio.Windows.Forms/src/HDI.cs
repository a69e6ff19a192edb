/*
 * Mask bits that tell a header control which HDItem fields to read or fill in; [Flags] lets them
 * be combined.
 */
using System;
using System.Web;

namespace SelraRio.Windows.Forms
{
    [Flags]
    public enum HDI
    {
        WIDTH = 1,
        /// <summary>
        /// Shares the value 1 with WIDTH because cxy holds either a width or a height.
        /// </summary>
        HEIGHT = HDI.WIDTH,
        TEXT = 2,
        FORMAT = 4,
        LPARAM = 8,
        BITMAP = 16,
        IMAGE = 32,
        DI_SETITEM = 64,
        ORDER = 128,
        FILTER = 256
    }
}
