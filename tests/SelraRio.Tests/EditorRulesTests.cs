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
        public void MultiStringsAreShownCommaSeparatedWithNothingTrailing()
        {
            Assert.Equal("a, b", Common.ConvertValueToString(ValType.MultiString, new[] { "a", "b" }));
            Assert.Equal("", Common.ConvertValueToString(ValType.MultiString, new string[0]));
        }

        [Fact]
        public void AHiveRootTakesValuesAndExports()
        {
            Assert.Equal("", CERegistryKey.GetKeyPath("\\HKEY_CLASSES_ROOT"));
            Assert.Equal("A\\B", CERegistryKey.GetKeyPath("\\HKEY_CLASSES_ROOT\\A\\B"));
            new EditStringDialog("HKEY_CLASSES_ROOT", ValType.String).SaveValue("OnRoot", ValType.String, "here");
            CERegistry.ClassesRoot.CreateSubKey("UnderRoot").Close();

            string file = Path.GetTempFileName();
            using (ExportDialog dialog = new ExportDialog("HKEY_CLASSES_ROOT", file, new AppSettings()))
            {
                dialog.Show();
                for (int i = 0; i < 100 && dialog.Visible; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
            }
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
            Clipboard.Clear();
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                TreeView tree = Find.Control<TreeView>(window, "tvRegistry");
                Assert.Equal("", GoTo(window, "HKEY_LOCAL_MACHINE\\Goto\\Target"));
                Assert.Equal("\\HKEY_LOCAL_MACHINE\\Goto\\Target", ((NodeInfo)tree.SelectedNode.Tag).KeyInfo.FullName);

                Find.Item(tree.ContextMenu, "Copy Key Name").PerformClick();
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
            string prefilled = null;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                GotoDialog dialog = Application.OpenForms.OfType<GotoDialog>().FirstOrDefault();
                if (dialog == null)
                    return;
                timer.Stop();
                prefilled = dialog.KeyName;
                dialog.KeyName = keyName;
                dialog.DialogResult = DialogResult.OK;
            };
            timer.Start();
            Find.Item(Find.Item(window.Menu, "Edit"), "Go to key...").PerformClick();
            timer.Dispose();
            return prefilled;
        }
    }
}
