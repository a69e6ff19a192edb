using System;
using System.Runtime.InteropServices;

namespace SelraRio.Windows.Forms
{
    /// <summary>
    /// List view item record sent with the LVM item messages; the field order matches the native
    /// LVITEM, because marshaling copies it field by field.
    /// </summary>
    public struct LVItem
    {
        public ListViewItemFlag mask;
        public int iItem;
        public int iSubItem;
        public uint state;
        public uint stateMask;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string pszText;
        public int cchTextMax;
        public int iImage;
        public IntPtr lParam;
        public int iIndent;
        public int iGroupId;
        public uint cColumns;
        public IntPtr puColumns;
        public IntPtr piColFmt;
        public int iGroup;
    }
}
