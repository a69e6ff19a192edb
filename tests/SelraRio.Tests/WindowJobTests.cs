/*
 * Works the main window's connection jobs: reading its private RAPI object by reflection to count
 * RAPIConnected events, restarting ActiveSync from the Tools menu, and saving the tree width on
 * exit. The restart test builds a native program named wcescomm with gcc and checks that the
 * restart ends that process, starts a new one, and connects once.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using OpenNETCF.Desktop.Communication;
using SelraRio.MobileRegistryEditor;
using Xunit;

namespace SelraRio.Tests
{
    /// <summary>
    /// Connect, restart ActiveSync and save on exit, through the main window.
    /// </summary>
    [Collection("Device")]
    public class WindowJobTests
    {
        private static RAPI Rapi(MainWindow window)
        {
            // Reads the window's private rapi field by reflection so tests can subscribe to its
            // events and check Connected.
            return (RAPI)typeof(MainWindow).GetField("rapi", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
        }

        [Fact]
        public void SelectingAKeyConnectsOnceAndOpensTheKey()
        {
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                int connects = 0;
                // Subscribed after Show, so the count covers only connections made by the
                // selections below.
                Rapi(window).RAPIConnected += () => connects++;
                TreeView tree = Find.Control<TreeView>(window, "tvRegistry");
                TreeNode hive = Find.Node(tree.Nodes[0], "HKEY_LOCAL_MACHINE");
                tree.SelectedNode = hive;
                Assert.Same(hive, tree.SelectedNode);
                // After connecting, toolbar button 0 shows as pushed, and the value list shows the
                // hive's (Default) row.
                Assert.True(Find.Control<ToolBar>(window, "toolBarMainWindow").Buttons[0].Pushed);
                Assert.Equal("(Default)", Find.Control<ListView>(window, "lvexValues").Items[0].Text);

                // Selecting a second hive reuses the connection, so the event has fired once for
                // both selections.
                tree.SelectedNode = Find.Node(tree.Nodes[0], "HKEY_CURRENT_USER");
                Assert.Equal(1, connects);
                window.Close();
            }
        }

        [Fact]
        public void RestartActiveSyncRestartsItsProcessesAndReconnects()
        {
            // A program named like ActiveSync's, which waits until it is killed.
            string program = Path.Combine(Path.GetTempPath(), "wcescomm");
            File.WriteAllText(program + ".c", "#include <unistd.h>\nint main(void) { pause(); return 0; }\n");
            Process.Start("gcc", "-o " + program + " " + program + ".c").WaitForExit();
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                TreeView tree = Find.Control<TreeView>(window, "tvRegistry");
                tree.SelectedNode = Find.Node(tree.Nodes[0], "HKEY_LOCAL_MACHINE");
                Process running = Process.Start(program);
                int connects = 0;
                Rapi(window).RAPIConnected += () => connects++;

                // The restart thread reaches the dialog only through its own thread.
                Control.CheckForIllegalCrossThreadCalls = true;
                try
                {
                    Find.Item(Find.Item(window.Menu, "Tools"), "&Restart ActiveSync").PerformClick();
                }
                finally
                {
                    Control.CheckForIllegalCrossThreadCalls = false;
                }
                Assert.True(running.WaitForExit(5000));
                // The restart starts a new wcescomm, told apart from the ended one by its process
                // id, and the test kills it so it does not outlive the test.
                Process restarted = Process.GetProcessesByName("wcescomm").Single(p => p.Id != running.Id);
                restarted.Kill();
                Assert.Equal(1, connects);
                Assert.True(Rapi(window).Connected);
                window.Close();
            }
        }

        [Fact]
        public void ExitSavesTheTreeWidthOr200WhenItIsOutsideTheWindow()
        {
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                Find.Control<Panel>(window, "pnlLeft").Width = 150;
                Find.Item(Find.Item(window.Menu, "&File"), "E&xit").PerformClick();
            }
            // Exit through the menu saves the panel width as it was set, 150.
            Assert.Equal(150, AppSettings.Load().TreeViewWidth);

            using (MainWindow window = new MainWindow())
            {
                window.Show();
                // A width reaching the window's own width is saved as 200 instead.
                Find.Control<Panel>(window, "pnlLeft").Width = window.Width;
                window.Close();
            }
            Assert.Equal(200, AppSettings.Load().TreeViewWidth);
        }
    }
}
