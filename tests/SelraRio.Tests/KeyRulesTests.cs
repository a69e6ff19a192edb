/*
 * Checks the CERegistryKey rules that registry jobs rely on. They cover how each value type is
 * encoded to bytes and decoded from the device's bytes, short and odd buffers, refusals for
 * read-only keys, closed keys, overlong names and lost handles, and how full, short and hive names
 * resolve to keys. Read writes raw bytes through the native call, so decoding is tested apart from
 * SetValue's encoding.
 */
using System;
using System.ComponentModel;
using System.Text;
using SelraRio.MobileRegistryEditor;
using Xunit;

namespace SelraRio.Tests
{
    /// <summary>
    /// The rules of CERegistryKey that the registry jobs rest on.
    /// </summary>
    [Collection("Device")]
    public class KeyRulesTests
    {
        [Fact]
        public void GetValueBufferEncodesEachTypeAndRefusesAnUnknownOne()
        {
            // Strings are UTF-16 with one terminating NUL character, so "ab" becomes six bytes.
            Assert.Equal(Encoding.Unicode.GetBytes("ab\0"), CERegistryKey.GetValueBuffer(ValType.String, "ab"));
            Assert.Equal(Encoding.Unicode.GetBytes("%a%\0"), CERegistryKey.GetValueBuffer(ValType.ExpandString, "%a%"));
            // Each string ends with a NUL and one more NUL closes the list: "a","b" gives ten
            // bytes.
            Assert.Equal(Encoding.Unicode.GetBytes("a\0b\0\0"), CERegistryKey.GetValueBuffer(ValType.MultiString, new[] { "a", "b" }));
            // A DWord is written low byte first, so 0x01020304 becomes 4, 3, 2, 1.
            Assert.Equal(new byte[] { 4, 3, 2, 1 }, CERegistryKey.GetValueBuffer(ValType.DWord, 0x01020304u));
            byte[] bytes = { 9, 8 };
            // Binary data is returned as the same array, not a copy.
            Assert.Same(bytes, CERegistryKey.GetValueBuffer(ValType.Binary, bytes));
            Assert.Equal("Unsupported value type",
                Assert.Throws<ArgumentException>(() => CERegistryKey.GetValueBuffer((ValType)11, bytes)).Message);
        }

        /// <summary>
        /// The stored type and the raw DataBuffer must come back unchanged. Only Data is the
        /// decoded form.
        /// </summary>
        private static object Read(CERegistryKey key, ValType type, byte[] data)
        {
            Assert.Equal(0, NativeMethods.RegSetValueEx(key.Handle, "Raw", 0, type, data, data.Length));
            CERegistryValue value = key.GetValue("Raw");
            Assert.Equal(type, value.Type);
            Assert.Equal(data, value.DataBuffer);
            return value.Data;
        }

        [Fact]
        public void GetValueDecodesEachTypeFromTheDevicesBytes()
        {
            using (CERegistryKey key = CERegistry.LocalMachine.CreateSubKey("Decode"))
            {
                // A DWord shorter than four bytes is read low byte first from what is there: {2,
                // 1} gives 0x0102.
                Assert.Equal(0xabu, Read(key, ValType.DWord, new byte[] { 0xab }));
                Assert.Equal(0x0102u, Read(key, ValType.DWord, new byte[] { 2, 1 }));
                Assert.Equal(0x01020304u, Read(key, ValType.DWord, new byte[] { 4, 3, 2, 1 }));
                // Trailing NULs are dropped, so "text" followed by two NULs reads back as "text".
                Assert.Equal("text", Read(key, ValType.String, Encoding.Unicode.GetBytes("text\0\0")));
                Assert.Equal("%windir%", Read(key, ValType.ExpandString, Encoding.Unicode.GetBytes("%windir%\0")));
                // An empty string inside the list is kept, while the closing NULs add no entries:
                // "a", NUL, NUL, "b", NUL, NUL gives "a", "", "b".
                Assert.Equal(new[] { "a", "", "b" }, Read(key, ValType.MultiString, Encoding.Unicode.GetBytes("a\0\0b\0\0")));
                Assert.Equal(new byte[] { 0, 255 }, Read(key, ValType.Binary, new byte[] { 0, 255 }));
                // An unknown type decodes to null, although Read has already checked that its
                // eight raw bytes are kept.
                Assert.Null(Read(key, (ValType)11, new byte[8]));
                // Data beyond the first 256-byte buffer is read with a larger one.
                string longText = new string('x', 1000);
                Assert.Equal(longText, Read(key, ValType.String, Encoding.Unicode.GetBytes(longText + "\0")));

                key.SetValue(null, ValType.String, "main");
                CERegistryValue main = key.GetValue(null);
                // The default value is stored under a null name but reported as "(Default)".
                Assert.Equal("(Default)", main.Name);
                Assert.Equal("main", main.Data);
            }
        }

        [Fact]
        public void ReadOnlyClosedAndOverlongUsesAreRefused()
        {
            CERegistry.LocalMachine.CreateSubKey("Guarded").Close();
            // OpenSubKey without the writable flag: the SetValue below creates Kept, but
            // DeleteValue is refused and Kept stays.
            using (CERegistryKey readOnly = CERegistry.LocalMachine.OpenSubKey("Guarded"))
            {
                readOnly.SetValue("Kept", ValType.String, "x");
                Assert.Throws<UnauthorizedAccessException>(() => readOnly.DeleteValue("Kept"));
                Assert.Equal(new[] { "Kept" }, readOnly.GetValueNames());
            }

            // A 256-character name is refused with ArgumentException by create, open, read and
            // write. The failed SetValue adds no value.
            string overlong = new string('n', 256);
            using (CERegistryKey key = CERegistry.LocalMachine.OpenSubKey("Guarded", true))
            {
                Assert.Throws<ArgumentException>(() => key.CreateSubKey(overlong));
                Assert.Throws<ArgumentException>(() => key.OpenSubKey(overlong));
                Assert.Throws<ArgumentException>(() => key.GetValue(overlong));
                Assert.Throws<ArgumentException>(() => key.SetValue(overlong, ValType.String, "x"));
                Assert.Equal(new[] { "Kept" }, key.GetValueNames());

                key.Close();
                // A closed key turns into an empty string, and each later read, write, delete,
                // listing or open throws ObjectDisposedException.
                Assert.Equal("", key.ToString());
                Assert.Throws<ObjectDisposedException>(() => key.GetValue("Kept"));
                Assert.Throws<ObjectDisposedException>(() => key.SetValue("Kept", ValType.String, "y"));
                Assert.Throws<ObjectDisposedException>(() => key.DeleteValue("Kept"));
                Assert.Throws<ObjectDisposedException>(() => key.GetSubKeyNames());
                Assert.Throws<ObjectDisposedException>(() => key.OpenSubKey("Any"));
            }
            // Hive roots are never closed.
            CERegistry.LocalMachine.Close();
            // The hive object still answers with its name after Close.
            Assert.Equal("HKEY_LOCAL_MACHINE", CERegistry.LocalMachine.GetKeyInfo().Name);

            // A handle that the device no longer knows, as after a lost connection, fails the listing.
            CERegistryKey lost = CERegistry.LocalMachine.OpenSubKey("Guarded");
            // The native handle is closed beneath the key object. Error code 6 is the Win32
            // invalid-handle code, and both listings raise it as a Win32Exception.
            NativeMethods.RegCloseKey(lost.Handle);
            Assert.Equal(6, Assert.Throws<Win32Exception>(() => lost.GetSubKeyNames()).NativeErrorCode);
            Assert.Equal(6, Assert.Throws<Win32Exception>(() => lost.GetValueNames()).NativeErrorCode);
        }

        [Fact]
        public void FullHiveAndShortNamesResolve()
        {
            // GetKeyPath also accepts a name without the leading backslash.
            Assert.Equal("A", CERegistryKey.GetKeyPath("HKEY_LOCAL_MACHINE\\A"));

            // Hive names match in any case and with leading or trailing backslashes, and the short
            // forms HKLM and HKUSR count as hives.
            Assert.True(CERegistryKey.IsBaseKey("\\hkey_current_user\\"));
            Assert.True(CERegistryKey.IsBaseKey("HKLM"));
            Assert.True(CERegistryKey.IsBaseKey("HKUSR"));
            Assert.False(CERegistryKey.IsBaseKey("HKEY_LOCAL_MACHINE\\A"));

            // GetBaseKey returns the shared hive object for a full path, a lowercase name or a
            // short prefix, and throws on null.
            Assert.Same(CERegistry.LocalMachine, CERegistryKey.GetBaseKey("\\HKEY_LOCAL_MACHINE\\A\\B"));
            Assert.Same(CERegistry.ClassesRoot, CERegistryKey.GetBaseKey("hkey_classes_root"));
            Assert.Same(CERegistry.LocalMachine, CERegistryKey.GetBaseKey("HKLM\\A"));
            // A bare hive name returns the hive object itself, not a new key.
            Assert.Same(CERegistry.Users, CERegistryKey.GetKeyFromFullName("HKUSR"));
            Assert.Throws<ArgumentNullException>(() => CERegistryKey.GetBaseKey(null));

            Assert.Same(CERegistry.CurrentUser, CERegistryKey.GetKeyFromFullName("\\HKEY_CURRENT_USER\\"));
            CERegistry.CurrentUser.CreateSubKey("Full\\Name").Close();
            using (CERegistryKey key = CERegistryKey.GetKeyFromFullName("\\HKEY_CURRENT_USER\\Full\\Name\\"))
            {
                // The trailing backslash is dropped from FullName and Name keeps only the last
                // part.
                Assert.Equal("\\HKEY_CURRENT_USER\\Full\\Name", key.FullName);
                Assert.Equal("Name", key.Name);
                // Opened writable, so its values can be deleted.
                key.SetValue("Gone", ValType.DWord, 1u);
                key.DeleteValue("Gone");
                Assert.Empty(key.GetValueNames());
            }
            using (CERegistryKey key = CERegistryKey.GetKeyFromFullName("HKCU\\Full\\Name"))
                Assert.Equal("\\HKEY_CURRENT_USER\\Full\\Name", key.FullName);
        }
    }
}
