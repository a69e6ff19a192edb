/*
 * Drives the registry editor's windows, dialogs and classes end to end: each test writes keys and
 * values through CERegistry, then acts through MainWindow, a value dialog or the exporter, and
 * reads the outcome back from the registry, the tree, the value list or a file. Controls and menu
 * items are reached by name through Find, and the list view's protected label-edit handler is
 * called by reflection. Tests in the Device collection run one at a time under xUnit, because they
 * share one registry and one settings file.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using SelraRio.MobileRegistryEditor;
using SelraRio.MobileRegistryEditor.Dialogs;
using Xunit;

namespace SelraRio.Tests
{
    /// <summary>
    /// The registry jobs, through the program's own classes, against the device stand-in.
    /// </summary>
    [Collection("Device")]
    public class RegistryTests
    {
        /// <summary>
        /// Returns the texts of a node's direct children in tree order, so sub key lists can be
        /// compared as arrays.
        /// </summary>
        private static string[] SubKeys(TreeNode node)
        {
            return node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        /// <summary>
        /// Fills a value dialog's name and data boxes and presses OK, as a user would; the
        /// assertion fails the test if the dialog refused the input and did not end with OK.
        /// </summary>
        private static void Save(EditValueDialog dialog, string name, string data)
        {
            dialog.Show();
            Find.Control<TextBox>(dialog, "txtValueName").Text = name;
            Find.Control<TextBox>(dialog, "txtValueData").Text = data;
            dialog.btnOK.PerformClick();
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
        }

        [Fact]
        public void ExpandingAndSelectingKeysConnectsBrowsesAndListsValues()
        {
            // Creates Browse with one sub key, Inner, holding a DWord, so the browse path has two
            // levels to expand.
            using (CERegistryKey key = CERegistry.CurrentUser.CreateSubKey("Browse\\Inner"))
                key.SetValue("Size", ValType.DWord, 7u);
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                TreeView tree = Find.Control<TreeView>(window, "tvRegistry");
                TreeNode hive = Find.Node(tree.Nodes[0], "HKEY_CURRENT_USER");
                hive.Expand();
                TreeNode browse = Find.Node(hive, "Browse");
                // Before Browse is expanded its only child is named temp; expanding it replaces
                // that child with the real sub keys.
                Assert.Equal(new[] { "temp" }, SubKeys(browse));
                browse.Expand();
                Assert.Equal(new[] { "Inner" }, SubKeys(browse));

                tree.SelectedNode = Find.Node(browse, "Inner");
                ListView values = Find.Control<ListView>(window, "lvexValues");
                // Row 0 is the default value, listed even when unset, as String with the text
                // (value not set); the named values follow it.
                Assert.Equal(new[] { "(Default)", "String", "(value not set)" },
                    values.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                Assert.Equal(new[] { "Size", "DWord", "7" },
                    values.Items[1].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                // Inner has no sub keys and one named value, Size, so the status bar reads 0 sub
                // keys 1 value.; the (Default) row is not counted.
                Assert.Equal("0 sub keys 1 value.", window.Controls.OfType<StatusBar>().Single().Panels[1].Text);

                // Refresh rereads the tree from the device.
                CERegistry.CurrentUser.CreateSubKey("Browse\\Added").Close();
                // Added was created outside the window, so the tree shows it only after Refresh on
                // Browse, with the two sub keys in alphabetical order.
                tree.SelectedNode = browse;
                Find.Item(tree.ContextMenu, "Refresh").PerformClick();
                Assert.Equal(new[] { "Added", "Inner" }, SubKeys(browse));
                window.Close();
            }
        }

        [Fact]
        public void NewRegistryKeyIsCreatedUnderTheSelectedKey()
        {
            CERegistry.LocalMachine.CreateSubKey("NewKeyParent").Close();
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                TreeView tree = Find.Control<TreeView>(window, "tvRegistry");
                TreeNode hive = Find.Node(tree.Nodes[0], "HKEY_LOCAL_MACHINE");
                hive.Expand();
                tree.SelectedNode = Find.Node(hive, "NewKeyParent");
                // New > Registry Key adds a child under the selected node; EndEdit(false) commits
                // its label rather than cancelling it, and the key is then found on the device as
                // New Key #1.
                Find.Item(Find.Item(tree.ContextMenu, "New"), "Registry Key").PerformClick();
                tree.SelectedNode.Nodes[0].EndEdit(false);
                window.Close();
            }
            // The full name here has no leading backslash, and GetKeyFromFullName accepts it as it
            // accepts the form with one.
            using (CERegistryKey parent = CERegistryKey.GetKeyFromFullName("HKEY_LOCAL_MACHINE\\NewKeyParent"))
                Assert.Equal(new[] { "New Key #1" }, parent.GetSubKeyNames());
        }

        [Fact]
        public void NewValuesOfEachTypeAreWrittenAndListed()
        {
            // The dialogs take the key's full name with a leading backslash; each Save below
            // writes one value of a different type.
            const string keyName = "\\HKEY_LOCAL_MACHINE\\Values";
            CERegistry.LocalMachine.CreateSubKey("Values").Close();
            Save(new EditStringDialog(keyName, ValType.String), "Text", "hello");
            Save(new EditStringDialog(keyName, ValType.ExpandString), "Path", "%windir%\\x");
            Save(new EditBinaryDialog(keyName, ValType.Binary), "Bytes", "01 0a ff");
            // The DWord dialog accepts a group separator: 4,096 is stored as 4096.
            Save(new EditDWordDialog(keyName, ValType.DWord), "Number", "4,096");
            Save(new EditMultiStringDialog(keyName, ValType.MultiString), "List", "a\nb");

            using (CERegistryKey key = CERegistryKey.GetKeyFromFullName(keyName))
            {
                // Value names come back in the order they were written.
                Assert.Equal(new[] { "Text", "Path", "Bytes", "Number", "List" }, key.GetValueNames());
                Assert.Equal(new[] { "Text", "String", "hello" }, Row(key.GetValue("Text")));
                Assert.Equal(new[] { "Path", "ExpandString", "%windir%\\x" }, Row(key.GetValue("Path")));
                // The binary row writes each byte as two lowercase hex digits followed by a space,
                // so three bytes leave a trailing space.
                Assert.Equal(new[] { "Bytes", "Binary", "01 0a ff " }, Row(key.GetValue("Bytes")));
                Assert.Equal(new[] { "Number", "DWord", "4096" }, Row(key.GetValue("Number")));
                // The two-line text a\nb is split at the newline into a two-element string array.
                Assert.Equal(new[] { "a", "b" }, (string[])key.GetValue("List").Data);
            }
        }

        /// <summary>
        /// Formats the bytes of text in Encoding.Default as comma-separated two-digit lowercase
        /// hex, the form the export writes after hex(2): and hex(7):.
        /// </summary>
        private static string Ansi(string text)
        {
            return string.Join(",", Encoding.Default.GetBytes(text).Select(b => b.ToString("x2")));
        }

        /// <summary>
        /// Builds the list-view row that Common.CreateListViewItem makes for a value and returns
        /// its texts: name, type name and formatted data.
        /// </summary>
        private static string[] Row(CERegistryValue value)
        {
            return Common.CreateListViewItem(value).SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
        }

        [Fact]
        public void ValuesWithABlankNameOrOverFourKilobytesAreRefused()
        {
            CERegistry.LocalMachine.CreateSubKey("Refused").Close();
            EditValueDialog dialog = new EditStringDialog("\\HKEY_LOCAL_MACHINE\\Refused", ValType.String);
            // An empty name throws before anything is written, and ValueData stays null.
            Assert.Equal("Value name cannot be blank",
                Assert.Throws<ApplicationException>(() => dialog.SaveValue("", ValType.String, "x")).Message);
            Assert.Null(dialog.ValueData);
            // The 4 KB limit is inclusive: 4097 bytes are refused, while 4096 bytes are written in
            // full.
            Assert.Equal("Value data cannot exceed 4 KB",
                Assert.Throws<ApplicationException>(() => dialog.SaveValue("Big", ValType.Binary, new byte[4097])).Message);
            dialog.SaveValue("Edge", ValType.Binary, new byte[4096]);
            using (CERegistryKey key = CERegistryKey.GetKeyFromFullName("HKEY_LOCAL_MACHINE\\Refused"))
            {
                Assert.Equal(new[] { "Edge" }, key.GetValueNames());
                Assert.Equal(4096, ((byte[])key.GetValue("Edge").Data).Length);
            }
        }

        [Fact]
        public void EditRenameAndDeleteOfValues()
        {
            const string keyName = "\\HKEY_LOCAL_MACHINE\\Edit";
            using (CERegistryKey key = CERegistry.LocalMachine.CreateSubKey("Edit"))
            {
                key.SetValue("Old", ValType.String, "before");
                // A null name sets the key's default value; GetValueNames lists it as Default,
                // after Old because it was written second.
                key.SetValue(null, ValType.String, "default");
            }
            using (CERegistryKey key = CERegistryKey.GetKeyFromFullName(keyName))
            {
                CERegistryValue old = key.GetValue("Old");
                // CreateEditValueDialog picks the dialog for the value's type; saving under the
                // same name overwrites Old and leaves the default value untouched.
                Save(Common.CreateEditValueDialog(old), "Old", "after");
                Assert.Equal("after", key.GetValue("Old").Data);
                Assert.Equal("default", key.GetValue(null).Data);
                Assert.Equal(new[] { "Old", "Default" }, key.GetValueNames());

                // Rename through the window; a name that the device refuses keeps the old value.
                using (MainWindow window = new MainWindow())
                {
                    window.Show();
                    TreeView tree = Find.Control<TreeView>(window, "tvRegistry");
                    TreeNode hive = Find.Node(tree.Nodes[0], "HKEY_LOCAL_MACHINE");
                    hive.Expand();
                    tree.SelectedNode = Find.Node(hive, "Edit");
                    ListView values = Find.Control<ListView>(window, "lvexValues");
                    ListViewItem item = values.Items.Cast<ListViewItem>().Single(i => i.Text == "Old");
                    item.Selected = true;
                    // A 256-character name is refused: the rename yields exactly one message,
                    // Error renaming value, and Old keeps its data.
                    Assert.Equal(new[] { "Error renaming value" }, Find.MessageBoxesOf(() => Rename(values, item.Index, new string('n', 256))));
                    Assert.Equal("after", key.GetValue("Old").Data);
                    Rename(values, item.Index, "New");
                    window.Close();
                }
                // After the rename, New is listed after Default and Old is gone; GetValue on a
                // missing name returns a value with null Data rather than throwing.
                Assert.Equal(new[] { "Default", "New" }, key.GetValueNames());
                Assert.Null(key.GetValue("Old").Data);

                key.DeleteValue("New");
                // Deleting a value that no longer exists throws Win32Exception with native code 2,
                // the Win32 file-not-found error.
                Assert.Equal(2, Assert.Throws<Win32Exception>(() => key.DeleteValue("New")).NativeErrorCode);
                Assert.Equal(new[] { "Default" }, key.GetValueNames());
            }
        }

        /// <summary>
        /// Invokes ListView's protected OnAfterLabelEdit through reflection, raising AfterLabelEdit
        /// as if the user had finished editing the label of the item at index with the given text.
        /// </summary>
        private static void Rename(ListView values, int index, string label)
        {
            typeof(ListView).GetMethod("OnAfterLabelEdit", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(values, new object[] { new LabelEditEventArgs(index, label) });
        }

        [Fact]
        public void DeletingAKeyRemovesItsSubKeysButHiveRootsStay()
        {
            CERegistry.LocalMachine.CreateSubKey("Doomed\\Child\\Grandchild").Close();
            string fullName = "\\HKEY_LOCAL_MACHINE\\Doomed";
            // GetBaseKey turns the full name into its hive key and GetKeyPath into the path below
            // it, Doomed here; deleting that path removes Child and Grandchild with it.
            CERegistryKey.GetBaseKey(fullName).DeleteSubKey(CERegistryKey.GetKeyPath(fullName));
            Assert.Equal("Key not found",
                Assert.Throws<Win32Exception>(() => CERegistry.LocalMachine.OpenSubKey("Doomed\\Child")).Message);
            // An empty path names the hive itself, and deleting it throws.
            Assert.Throws<Win32Exception>(() => CERegistry.LocalMachine.DeleteSubKey(""));
        }

        [Fact]
        public void FavoritesAreAddedKeptAcrossRestartsAndRemoved()
        {
            using (CERegistryKey key = CERegistry.LocalMachine.CreateSubKey("Favorite"))
                key.SetValue("Kept", ValType.String, "yes");
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                TreeView tree = Find.Control<TreeView>(window, "tvRegistry");
                TreeNode hive = Find.Node(tree.Nodes[0], "HKEY_LOCAL_MACHINE");
                hive.Expand();
                tree.SelectedNode = Find.Node(hive, "Favorite");
                // After the window closes, the saved settings hold the favorite under its full
                // name with the leading backslash.
                Find.Item(tree.ContextMenu, "Add to Favorites").PerformClick();
                window.Close();
            }
            Assert.Contains(AppSettings.Load().MyNodes.Cast<NodeInfo>(),
                n => n.KeyInfo.FullName == "\\HKEY_LOCAL_MACHINE\\Favorite");
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                // Tab 1 is the Favorites tab; selecting the favorite lists its values, with the
                // (Default) row first.
                Find.Control<TabControl>(window, "tcRegistry").SelectedIndex = 1;
                TreeView favorites = Find.Control<TreeView>(window, "tvexFavorites");
                favorites.SelectedNode = Find.Node(favorites.Nodes[0], "Favorite");
                ListView values = Find.Control<ListView>(window, "lvexValues");
                Assert.Equal(new[] { "(Default)", "Kept" }, values.Items.Cast<ListViewItem>().Select(i => i.Text));
                // Removing the favorite empties the favorites root in the tree and, as the final
                // assertion shows, the saved list as well.
                Find.Item(favorites.ContextMenu, "Remove Favorite").PerformClick();
                Assert.Empty(favorites.Nodes[0].Nodes);
                window.Close();
            }
            Assert.Empty(AppSettings.Load().MyNodes);
        }

        [Fact]
        public void ExportWritesTheKeyItsSubKeysAndValuesAsRegedit4()
        {
            using (CERegistryKey key = CERegistry.LocalMachine.CreateSubKey("Export\\Sub"))
            {
                key.SetValue("Name", ValType.String, "value");
                key.SetValue("Flags", ValType.DWord, 255u);
                key.SetValue("Raw", ValType.Binary, new byte[] { 1, 0xab });
                key.SetValue(null, ValType.String, "main");
                key.SetValue("Path", ValType.String, "C:\\dir \"x\"");
                key.SetValue("Wide", ValType.ExpandString, "\u0100");
                // A multi-string whose last element is empty checks the terminators: the first
                // string's 0, the empty string's 0 and the closing 0 of the list.
                key.SetValue("Wides", ValType.MultiString, new[] { "\u0100", "" });
            }
            string file = Path.GetTempFileName();
            // Exports the key and its sub keys to a temporary file, which is read back as UTF-16.
            new CERegistryKeyExporter("\\HKEY_LOCAL_MACHINE\\Export", file, null).Export();
            // Expected layout: the REGEDIT4 header, each key in brackets without the leading
            // backslash, then its values with @ (the default) first and the names in alphabetical
            // order, and a blank line after each key; Export has no values, so the blank line
            // follows its header directly. DWords take eight hex digits, 255 giving 000000ff, and
            // backslashes and quotes in strings are escaped.
            Assert.Equal(new[]
            {
                "REGEDIT4", "",
                "[HKEY_LOCAL_MACHINE\\Export]", "",
                "[HKEY_LOCAL_MACHINE\\Export\\Sub]",
                "@=\"main\"",
                "\"Flags\"=dword:000000ff",
                "\"Name\"=\"value\"",
                "\"Path\"=\"C:\\\\dir \\\"x\\\"\"",
                "\"Raw\"=hex:01,ab",
                // String data is written in the ANSI code page, a 00 for each terminator.
                "\"Wide\"=hex(2):" + Ansi("\u0100\0"),
                "\"Wides\"=hex(7):" + Ansi("\u0100\0\0\0"),
                ""
            }, File.ReadAllLines(file, Encoding.Unicode));
            File.Delete(file);
        }
    }
}
