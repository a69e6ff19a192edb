/*
 * Opens the main window and checks its title, the three hives under the device node in
 * alphabetical order, the NodeInfo tag of a hive node and the Favorites tab.
 */
using System.Linq;
using System.Windows.Forms;
using SelraRio.MobileRegistryEditor;
using Xunit;

namespace SelraRio.Tests
{
    [Collection("Device")]
    public class StartTests
    {
        [Fact]
        public void MainWindowOpensWithTheThreeHivesAndFavorites()
        {
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                TreeView tree = (TreeView)window.Controls.Find("tvRegistry", true).Single();
                TreeNode device = tree.Nodes[0];
                Assert.Equal("Mobile Registry Editor", window.Text);
                Assert.Equal(new[] { "HKEY_CLASSES_ROOT", "HKEY_CURRENT_USER", "HKEY_LOCAL_MACHINE" },
                    device.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // The hive node's tag holds its full name without a leading backslash.
                Assert.Equal("HKEY_LOCAL_MACHINE", ((NodeInfo)device.Nodes[2].Tag).KeyInfo.FullName);
                Assert.Equal("Favorites", ((TabPage)window.Controls.Find("tpFavorites", true).Single()).Text);
                window.Close();
            }
        }
    }
}
