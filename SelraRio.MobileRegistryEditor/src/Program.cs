/*
 * Starts the editor by running MainWindow as the application's main form.
 */
using System;
using System.Windows.Forms;

namespace SelraRio.MobileRegistryEditor
{
    public class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.Run(new MainWindow());
        }
    }
}
