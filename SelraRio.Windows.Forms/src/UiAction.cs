/*
 * Action codes for SystemParametersInfo; SPI_GETWORKAREA asks for the desktop work area as a
 * rectangle.
 */
using System.Web;

namespace SelraRio.Windows.Forms
{
    public enum UiAction : uint
    {
        SPI_GETWORKAREA = 48,
    }
}
