/*
 * Managed mirror of the native header item record sent with header messages; the fields keep the
 * native order because a C# struct is laid out sequentially by default.
 */
using System;
using System.Runtime.InteropServices;
using System.Web;

namespace SelraRio.Windows.Forms
{
    public struct HDItem
    {
        /// <summary>
        /// Only the fields whose HDI bits are set here are read or written.
        /// </summary>
        public HDI mask;
        public int cxy;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string pszText;
        public IntPtr hbm;
        public int cchTextMax;
        public HDF fmt;
        public int lParam;
        public int iImage;
        public int iOrder;
        public uint type;
        public IntPtr pvFilter;
    }
}
