/*
 * Rectangle in the Win32 RECT layout with four int edges; width is Right - Left and height is
 * Bottom - Top.
 */
namespace SelraRio.Windows.Forms
{
    public struct Rect 
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
