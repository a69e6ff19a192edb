using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// The device stand-in holds one registry for the whole process, and the forms share one display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelraRio.Tests
{
    /// <summary>
    /// Keeps Settings.xml of the tests out of the user's own settings folder.
    /// </summary>
    public class DeviceFixture
    {
        public DeviceFixture()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME",
                Path.Combine(Path.GetTempPath(), "SelraRio.Tests." + Process.GetCurrentProcess().Id));
        }
    }

    [CollectionDefinition("Device")]
    public class DeviceCollection : ICollectionFixture<DeviceFixture>
    {
    }

    internal static class Find
    {
        public static T Control<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static TreeNode Node(TreeNode parent, string text)
        {
            return parent.Nodes.Cast<TreeNode>().Single(n => n.Text == text);
        }

        public static MenuItem Item(Menu menu, string text)
        {
            return menu.MenuItems.Cast<MenuItem>().First(m => m.Text == text);
        }

        /// <summary>
        /// Shows dialog and runs its messages until it closes, two seconds at most.
        /// </summary>
        public static void ShownUntilClosed(Form dialog)
        {
            dialog.Show();
            for (int i = 0; i < 100 && dialog.Visible; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Runs action and closes each message box that it shows; returns their titles.
        /// </summary>
        public static List<string> MessageBoxesOf(Action action)
        {
            List<string> titles = new List<string>();
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
                if (box == null)
                    return;
                titles.Add(box.Text);
                box.Close();
            };
            timer.Start();
            action();
            timer.Dispose();
            return titles;
        }
    }
}
