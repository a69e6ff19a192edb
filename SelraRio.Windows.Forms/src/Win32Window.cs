/*
 * Plain value record describing one window; a copy keeps its fields as they were set and does not
 * follow later changes to the window.
 */
using System;

namespace SelraRio.Windows.Forms
{
    public struct Win32Window 
    {
        public IntPtr Handle;
        public string Title;
        public string ClassName;
        public bool Visible;
        public bool Maximized;
        public Rect Rectangle;
        /// <summary>
        /// Raw style and extended-style bit sets stored as int values.
        /// </summary>
        public int WindowStyles;
        public int ExWindowStyles;
    }
}
