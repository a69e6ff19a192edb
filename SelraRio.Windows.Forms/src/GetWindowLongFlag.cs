/*
 * Index values passed to GetWindowLong or SetWindowLong that choose which window attribute, such
 * as style, extended style or window procedure, is read or written.
 */
using System.Web;

namespace SelraRio.Windows.Forms
{
    public enum GetWindowLongFlag
    {
        GWL_STYLE = -16,
        GWL_EXSTYLE = -20,
        GWL_WNDPROC = -4
    }
}
