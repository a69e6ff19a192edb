/*
 * Shared helpers for the editor's UI: shell icons, display text and list rows for registry values,
 * and the edit dialog that fits each value type. It also reads the device type and name from the
 * desktop registry key Software\Microsoft\Windows CE Services. CreateListViewItem uses
 * ConvertValueToString for its data column, and CreateEditValueDialog picks a dialog class from
 * the value's type. The device lookups return a fallback on failure instead of throwing.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Microsoft.Win32;

using SelraRio.MobileRegistryEditor.Dialogs;
using System.Text;
using System.Diagnostics;

namespace SelraRio.MobileRegistryEditor
{
	/// <summary>
	/// Contains all common utilities such as file path,
	/// enumeration types.
	/// </summary>
    public class Common
    {
        /// <summary>
        /// Fills an SHFILEINFO for a path; GetIcon reads only its hIcon.
        /// </summary>
        [DllImport("Shell32.dll", EntryPoint = "SHGetFileInfo")]
        public static extern int SHGetFileInfo(string path, uint fileAttributes, out SHFILEINFO psfi,uint fileInfo, uint flags);

        /// <summary>
        /// Frees an icon handle that the shell returned.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern bool DestroyIcon(IntPtr handle);

        /// <summary>
        /// GetIcon combines these flags: small gives 0x4000 | 0x1 | 0x100 = 0x4101, and large gives
        /// 0x4100.
        /// </summary>
        const uint SHGFI_SYSICONINDEX = 0x000004000;    // get system icon index
        const uint SHGFI_ICON = 0x000000100;            // get icon
        const uint SHGFI_LARGEICON = 0x000000000;       // get large icon
        const uint SHGFI_SMALLICON = 0x000000001;       // get small icon
        
        /// <summary>
        /// Returns a copy of the shell's icon. Icon.FromHandle does not take ownership, so the
        /// shell's handle is destroyed here once it is copied.
        /// </summary>
        public static Icon GetIcon(string path,IconSize iconSize)
        {
            SHFILEINFO sfi = new SHFILEINFO();
            uint flags = iconSize == IconSize.Small ? SHGFI_SMALLICON : SHGFI_LARGEICON;            
            uint attr = SHGFI_SYSICONINDEX | flags | SHGFI_ICON;

            // The struct size is passed so the shell knows how much of SHFILEINFO it may fill.
            uint size = (uint)Marshal.SizeOf(typeof(SHFILEINFO));            
            Common.SHGetFileInfo(path, 0, out sfi, size, attr);
            IntPtr iconHandle = sfi.hIcon;            
            Icon icon = (Icon)Icon.FromHandle(iconHandle).Clone();
            DestroyIcon(iconHandle);
            return icon;
        }
        /// <summary>
        /// Converts the given value to a human readable string
        /// for the purpose of display.
        /// </summary>
        /// <param name="valueType">Type of registry value.</param>
        /// <param name="data">Value to be converted.</param>
        /// <returns>Human readable string of the given type.</returns>
        public static string ConvertValueToString(ValType valueType, object data)
        {
            // MultiString and Binary cast data to string[] and byte[], so a mismatched object
            // throws InvalidCastException; CreateListViewItem checks for null data before calling.
            switch (valueType)
            {

                case ValType.MultiString:
                    StringBuilder sb = new StringBuilder();
                    string[] myArray = (string[])data;
                    foreach (string var in myArray)
                    {
                        sb.AppendFormat("{0}, ", var); 
                    }
                    if (sb.Length > 0)
                    {
                        // The final ", " is removed, so {"a","b"} becomes "a, b".
                        sb.Remove(sb.Length - 2, 2);
                    }
                    return sb.ToString();
                case ValType.Binary:
                    StringBuilder sb2 = new StringBuilder();
                    byte[] bytes = (byte[])data;
                    // Each byte becomes two hex digits and a space, and the trailing space is
                    // kept: {0x01, 0xAB} gives "01 ab ".
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        sb2.AppendFormat("{0:x2} ", bytes[i]);
                    }
                    return sb2.ToString();
                case ValType.DWord:
                    // DWord data is shown in decimal.
                    return data.ToString();
                default: 
                  if (data == null)
                  {
                      return "(no data)";
                  }
                  else
                  {
                      // Embedded NUL characters are shown as the two characters \0 so they stay
                      // visible in the list.
                      return data.ToString().Replace("\0", "\\0");
                  }
                   
            }
        }

        /// <summary>
        /// Creates System.Windows.Forms.ListViewItem object from a
        /// SelraRio.MobileRegistryEditor.CERegistryValue
        /// object.
        /// </summary>
        /// <param name="val">Registry value.</param>
        /// <returns>ListViewItem object.</returns>
        public static ListViewItem CreateListViewItem(CERegistryValue val)
        {
            // The item's text is the value name, followed by subitems for the type name and the
            // display data; Tag holds the value object itself.
            ListViewItem item = new ListViewItem();
            string dataStr;
            if (val.Data == null)
                dataStr = "(value not set)";
            else
                dataStr = ConvertValueToString(val.Type, val.Data);
            item.SubItems.Add(val.Type.ToString());
            item.SubItems.Add(dataStr);
            item.Text = val.Name;
            item.Tag = val;
            // Image index 1 is used for Binary, 2 for DWord and 0 for every other type.
            if (val.Type == ValType.Binary)
            {
                item.ImageIndex = 1;
            }
            else if (val.Type == ValType.DWord)
            {
                item.ImageIndex = 2;
            }
            else
            {
                item.ImageIndex = 0;
            }
            return item;
        }

        /// <summary>
        /// Creates an instance of EditValueDialog based on the type
        /// of val.
        /// </summary>
        /// <param name="val">CERegistryValue instance.</param>
        /// <returns>EditValueDialog instance.</returns>
        public static EditValueDialog CreateEditValueDialog(CERegistryValue val)
        {
            // String and ExpandString share the string editor, and any type without its own case
            // opens the binary editor.
            switch (val.Type)
            {
                case ValType.String:
                    return new EditStringDialog(val.KeyPath, val.Name, val.Type, val.Data, val.DataBuffer);
                case ValType.ExpandString:
                    return new EditStringDialog(val.KeyPath, val.Name, val.Type, val.Data, val.DataBuffer);
                case ValType.MultiString:
                    return new EditMultiStringDialog(val.KeyPath, val.Name, val.Type, val.Data, val.DataBuffer);
                case ValType.Binary:
                    return new EditBinaryDialog(val.KeyPath, val.Name, val.Type, val.Data, val.DataBuffer);
                case ValType.DWord:
                    return new EditDWordDialog(val.KeyPath, val.Name, val.Type, val.Data, val.DataBuffer);
                default:
                    return new EditBinaryDialog(val.KeyPath, val.Name, val.Type, val.Data, val.DataBuffer);
            }
        }

        public static DeviceType GetDeviceType()
        {
            try
            {
                // Reads the desktop user's registry, not the device's; a missing key or value
                // falls through to PocketPC.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows CE Services"))
                {
                    if (key != null)
                    {
                        object val = key.GetValue("DeviceType");
                        if (val != null)
                        {
                            // Matching ignores case, so SmartPhone and smartphone both give Phone,
                            // and any other text also falls back to PocketPC.
                            switch (val.ToString().ToLower())
                            {
                                case "smartphone":
                                    return DeviceType.Phone;
                                case "pocketpc":
                                    
                                    return DeviceType.PocketPC;
                                default:
                                    break;
                                    
                            }
                        }
                    }
                }
            }
            catch
            {
                // no-op, we couldn't figure out what the device type was
            }

            // Assume PocketPC
            return DeviceType.PocketPC;
        }

        /// <summary>
        /// Returns null when the key or value is missing or the read fails, so callers must handle
        /// null.
        /// </summary>
        public static string GetDeviceName()
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows CE Services"))
                {
                    if (key != null)
                    {
                        object val = key.GetValue("DeviceOemInfo");
                        if (val != null)
                        {
                            return val.ToString();
                        }
                    }
                }
            }
            catch
            {
                // No-op, we couldn't figure out what the device name is
            }

            return null;
        }

        /// <summary>
        /// Calls are compiled only when DEBUG is defined where they are made, so other builds skip
        /// the comparison entirely.
        /// </summary>
        [Conditional("DEBUG")]
        public static void CompareValueData(byte[] oldDataBuffer, byte[] newDataBuffer)
        {
            // Data counts as changed when there is no old buffer, the lengths differ, or any byte
            // differs; {1,2} against {1,3} stops at index 1.
            bool valueChanged = false;
            if (oldDataBuffer == null)
            {
                valueChanged = true;
            }
            else if (oldDataBuffer.Length == newDataBuffer.Length)
            {
                for (int i = 0; i < oldDataBuffer.Length; i++)
                {
                    if (oldDataBuffer[i] != newDataBuffer[i])
                    {
                        valueChanged = true;
                        break;
                    }
                }

            }
            else
            {
                valueChanged = true;
            }

            // When changed, both buffers are written as space-separated hex pairs, with IS NULL
            // standing for a missing old buffer.
            if (valueChanged)
            {
                StringBuilder sb1 = new StringBuilder();
                StringBuilder sb2 = new StringBuilder();
                if (oldDataBuffer == null)
                {
                    sb1.Append("IS NULL");
                }
                else
                {
                    foreach (byte b in oldDataBuffer)
                    {
                        sb1.AppendFormat("{0:x2} ", b);
                    }
                }
                foreach (byte c in newDataBuffer)
                {
                    sb2.AppendFormat("{0:x2} ", c);
                }
            }
        }
    }
}
