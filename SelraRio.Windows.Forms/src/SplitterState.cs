/*
 * Two states for a splitter: Collapsed (0) and Expanded (1).
 */
namespace SelraRio.Windows.Forms
{
    public enum SplitterState
    {
        Collapsed,
        Expanded,
    }
}
