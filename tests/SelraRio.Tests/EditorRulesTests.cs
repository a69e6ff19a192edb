/*
 * Checks how the editor shows registry values and edits them. It covers the text that Common makes
 * for each value type, the list row built for a value, the edit dialog chosen for each type,
 * saving the default value, and the byte counter's wording. It also checks exporting from a hive
 * root and the Go to key command, whose dialog is answered by a timer while the menu click waits.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SelraRio.MobileRegistryEditor;
using SelraRio.MobileRegistryEditor.Dialogs;
using Xunit;

namespace SelraRio.Tests
{
    [Collection("Device")]
    public class EditorRulesTests
    {
        [Fact]
        public void ValuesAreShownListedAndEditedByType()
        {
            // A MultiString is joined with comma and space, so an empty array gives an empty
            // string.
            Assert.Equal("a, b", Common.ConvertValueToString(ValType.MultiString, new[] { "a", "b" }));
            Assert.Equal("", Common.ConvertValueToString(ValType.MultiString, new string[0]));
            // Binary data becomes two lowercase hex digits and a space per byte, so 10 and 255
            // give "0a ff ".
            Assert.Equal("0a ff ", Common.ConvertValueToString(ValType.Binary, new byte[] { 10, 255 }));
            Assert.Equal("7", Common.ConvertValueToString(ValType.DWord, 7u));
            // An embedded NUL character is shown as a backslash followed by zero, not cut off.
            Assert.Equal("a\\0b", Common.ConvertValueToString(ValType.String, "a\0b"));
            Assert.Equal("%p%", Common.ConvertValueToString(ValType.ExpandString, "%p%"));
            // The text is "(no data)" here, while the list row for the same null data reads
            // "(value not set)".
            Assert.Equal("(no data)", Common.ConvertValueToString(ValType.String, null));

            // Each row lists the name, the type name, the shown data and the image index. Binary
            // rows get image 1, DWord rows image 2 and String rows image 0.
            Assert.Equal(new object[] { "Raw", "Binary", "01 ", 1 }, Listed(ValType.Binary, new byte[] { 1 }));
            Assert.Equal(new object[] { "Raw", "DWord", "5", 2 }, Listed(ValType.DWord, 5u));
            Assert.Equal(new object[] { "Raw", "String", "(value not set)", 0 }, Listed(ValType.String, null));

            Assert.IsType<EditStringDialog>(Dialog(ValType.String, "s"));
            Assert.IsType<EditStringDialog>(Dialog(ValType.ExpandString, "%s%"));
            Assert.IsType<EditMultiStringDialog>(Dialog(ValType.MultiString, new[] { "m" }));
            Assert.IsType<EditBinaryDialog>(Dialog(ValType.Binary, new byte[] { 1 }));
            Assert.IsType<EditDWordDialog>(Dialog(ValType.DWord, 1u));
            // Type 11 is not one of the listed types, so it falls through to the binary editor.
            Assert.IsType<EditBinaryDialog>(Dialog((ValType)11, null));
        }

        private static object[] Listed(ValType type, object data)
        {
            CERegistryValue value = new CERegistryValue("\\HKEY_LOCAL_MACHINE", "Raw", type, data, new byte[4]);
            ListViewItem item = Common.CreateListViewItem(value);
            // The row's Tag is the very value object, which lets a clicked row lead back to its
            // value.
            Assert.Same(value, item.Tag);
            return new object[] { item.Text, item.SubItems[1].Text, item.SubItems[2].Text, item.ImageIndex };
        }

        private static EditValueDialog Dialog(ValType type, object data)
        {
            // The dialog is disposed before it is returned, so callers may only inspect its type.
            using (EditValueDialog dialog = Common.CreateEditValueDialog(new CERegistryValue("\\HKEY_LOCAL_MACHINE", "Raw", type, data, new byte[4])))
                return dialog;
        }

        [Fact]
        public void TheDefaultValueIsSavedUnderANullNameAndTheByteCountIsWorded()
        {
            using (CERegistryKey key = CERegistry.LocalMachine.CreateSubKey("DefaultValue"))
            {
                key.SetValue(null, ValType.String, "old");
                CERegistryValue value = key.GetValue(null);
                using (EditValueDialog dialog = Common.CreateEditValueDialog(value))
                {
                    // The value's shown name is passed back in. The single name left afterwards
                    // shows that the save replaced the default value instead of adding a second
                    // one.
                    dialog.SaveValue(value.Name, ValType.String, "new");
                    Assert.Equal("new", key.GetValue(null).Data);
                    Assert.Equal(new[] { "Default" }, key.GetValueNames());

                    // The counter reads "1 byte" in the singular and puts a thousands separator in
                    // 4,096. One byte past 4096 switches the counter to the limit error.
                    Assert.Equal("0 bytes", dialog.statusBar.Panels[0].Text);
                    dialog.UpdateByteCount(1);
                    Assert.Equal("1 byte", dialog.statusBar.Panels[0].Text);
                    dialog.UpdateByteCount(4096);
                    Assert.Equal("4,096 bytes", dialog.statusBar.Panels[0].Text);
                    dialog.UpdateByteCount(4097);
                    Assert.Equal("Error: Windows CE value data is limited to 4K (4,096 Bytes)", dialog.statusBar.Panels[0].Text);
                }
            }
        }

        [Fact]
        public void AHiveRootTakesValuesAndExports()
        {
            // GetKeyPath drops the hive, so a bare hive gives "" and a deeper key gives the rest
            // of the path.
            Assert.Equal("", CERegistryKey.GetKeyPath("\\HKEY_CLASSES_ROOT"));
            Assert.Equal("A\\B", CERegistryKey.GetKeyPath("\\HKEY_CLASSES_ROOT\\A\\B"));
            // Because the key name is a bare hive, the value is saved on the hive root itself.
            new EditStringDialog("HKEY_CLASSES_ROOT", ValType.String).SaveValue("OnRoot", ValType.String, "here");
            CERegistry.ClassesRoot.CreateSubKey("UnderRoot").Close();

            string file = Path.GetTempFileName();
            // The export dialog writes the file on its own, and ShownUntilClosed waits for it to
            // close.
            using (ExportDialog dialog = new ExportDialog("HKEY_CLASSES_ROOT", file, new AppSettings()))
                Find.ShownUntilClosed(dialog);
            string[] lines = File.ReadAllLines(file);
            Assert.Contains("[HKEY_CLASSES_ROOT]", lines);
            Assert.Contains("\"OnRoot\"=\"here\"", lines);
            Assert.Contains("[HKEY_CLASSES_ROOT\\UnderRoot]", lines);
            File.Delete(file);
        }

        [Fact]
        public void GoToKeyWalksTheTreeFromAnEmptyOrACopiedKeyName()
        {
            CERegistry.LocalMachine.CreateSubKey("Goto\\Target").Close();
            // With the clipboard empty, the first Go to dialog opens with an empty name.
            Clipboard.Clear();
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                TreeView tree = Find.Control<TreeView>(window, "tvRegistry");
                Assert.Equal("", GoTo(window, "HKEY_LOCAL_MACHINE\\Goto\\Target"));
                Assert.Equal("\\HKEY_LOCAL_MACHINE\\Goto\\Target", ((NodeInfo)tree.SelectedNode.Tag).KeyInfo.FullName);

                // The copied name leaves out the leading backslash that FullName carries.
                Find.Item(tree.ContextMenu, "Copy Key Name").PerformClick();
                Assert.Equal("HKEY_LOCAL_MACHINE\\Goto\\Target", Clipboard.GetText());
                // The dialog now opens with the clipboard's key name. Answering with the parent
                // key moves the selection up to "Goto".
                Assert.Equal("HKEY_LOCAL_MACHINE\\Goto\\Target", GoTo(window, "HKEY_LOCAL_MACHINE\\Goto"));
                Assert.Equal("Goto", tree.SelectedNode.Text);
                window.Close();
            }
        }

        /// <summary>
        /// Ctrl+G, answered with keyName; returns the name the dialog was opened with.
        /// </summary>
        private static string GoTo(MainWindow window, string keyName)
        {
            // Clicking the menu item blocks until the modal dialog closes. The timer's ticks run
            // inside that dialog's message loop, so they can read its prefilled name and answer
            // it.
            string prefilled = null;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                GotoDialog dialog = Application.OpenForms.OfType<GotoDialog>().FirstOrDefault();
                if (dialog == null)
                    return;
                // The timer is stopped first, so later ticks do nothing once the dialog has been
                // answered.
                timer.Stop();
                prefilled = dialog.KeyName;
                dialog.KeyName = keyName;
                // Setting DialogResult closes the modal dialog and lets PerformClick return.
                dialog.DialogResult = DialogResult.OK;
            };
            timer.Start();
            Find.Item(Find.Item(window.Menu, "Edit"), "Go to key...").PerformClick();
            timer.Dispose();
            return prefilled;
        }
    }
}
