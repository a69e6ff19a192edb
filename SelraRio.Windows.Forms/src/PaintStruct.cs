using System;
using System.Runtime.InteropServices;

namespace SelraRio.Windows.Forms
{
    /// <summary>
    /// Filled by BeginPaint and handed back to EndPaint; the field order matches the native
    /// PAINTSTRUCT.
    /// </summary>
    public struct PaintStruct
    {
        public IntPtr hdc;
        public bool fErase;
        public Rect rcPaint;
        public bool fRestore;
        public bool fIncUpdate;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] rgbReserved;
    }
}
