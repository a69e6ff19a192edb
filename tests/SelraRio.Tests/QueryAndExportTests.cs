/*
 * Checks CERegistryKeyQuery and CERegistryKeyExporter against the shared device registry. A query
 * raises a start event, one found event per direct subkey and a finish event. An export writes
 * REGEDIT4 lines, sorted or in device order, reports value errors through an event and stops on
 * Cancel. The last test drives ExportDialog against a full device so that its error boxes can be
 * counted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SelraRio.MobileRegistryEditor;
using SelraRio.MobileRegistryEditor.Dialogs;
using Xunit;

namespace SelraRio.Tests
{
    /// <summary>
    /// CERegistryKeyQuery's events and CERegistryKeyExporter's lines, errors and Cancel.
    /// </summary>
    [Collection("Device")]
    public class QueryAndExportTests
    {
        [Fact]
        public void AQueryReportsItsStartEachSubKeyAndItsEndWithTheStateObject()
        {
            // B is created before A, and the found events keep that order. SubKeyCount counts
            // direct children only, so A reports 1 and Deeper is never reported.
            CERegistry.LocalMachine.CreateSubKey("Query\\B").Close();
            CERegistry.LocalMachine.CreateSubKey("Query\\A\\Deeper").Close();
            object state = new object();
            List<string> events = new List<string>();
            // The trailing backslash is gone from the FullName that the events report.
            CERegistryKeyQuery query = new CERegistryKeyQuery("\\HKEY_LOCAL_MACHINE\\Query\\", state);
            query.QueryStarted += (sender, e) => events.Add("started " + e.KeyInfo.FullName);
            query.FoundRegistryKey += (sender, info) => events.Add("found " + info.FullName + " " + info.SubKeyCount);
            query.QueryFinished += (sender, e) =>
            {
                Assert.Same(state, e.StateObject);
                events.Add("finished " + e.KeyInfo.SubKeyCount + " " + string.Join(",", e.SubKeyInfoList.Select(k => k.Name)));
            };
            // Start raises every event before it returns.
            Assert.True(query.Start());
            Assert.Equal(new[]
            {
                "started \\HKEY_LOCAL_MACHINE\\Query",
                "found \\HKEY_LOCAL_MACHINE\\Query\\B 0",
                "found \\HKEY_LOCAL_MACHINE\\Query\\A 1",
                "finished 2 B,A"
            }, events);

            Exception error = null;
            query = new CERegistryKeyQuery("\\HKEY_LOCAL_MACHINE\\Query\\Missing", null);
            query.ExceptionOccurred += (sender, ex) => error = ex;
            query.QueryFinished += (sender, e) => events.Add("finished");
            // For a missing key, Start returns false and ExceptionOccurred receives the error.
            // QueryFinished is not raised, so the list stays at four entries.
            Assert.False(query.Start());
            Assert.Equal("Key not found", Assert.IsType<Win32Exception>(error).Message);
            Assert.Equal(4, events.Count);
        }

        /// <summary>
        /// The export is read back as UTF-16 text, and the file is deleted afterwards.
        /// </summary>
        private static string[] Export(CERegistryKeyExporter exporter, string file)
        {
            exporter.Export();
            string[] lines = File.ReadAllLines(file, Encoding.Unicode);
            File.Delete(file);
            return lines;
        }

        [Fact]
        public void EachValueTypeIsOneRegLineSortedOrInTheDevicesOrder()
        {
            using (CERegistryKey key = CERegistry.LocalMachine.CreateSubKey("Lines"))
            {
                key.SetValue("s", ValType.String, "text");
                key.SetValue("e", ValType.ExpandString, "%a%");
                key.SetValue("m", ValType.MultiString, new[] { "x", "y" });
                key.SetValue("b", ValType.Binary, new byte[0]);
                key.SetValue("d", ValType.DWord, 0xabcdu);
                key.CreateSubKey("Z").Close();
                key.CreateSubKey("Y").Close();
            }
            string file = Path.GetTempFileName();
            // The key line has no leading backslash, and each key's block ends with a blank line.
            // An empty binary value is just "hex:", and DWord values are eight lowercase hex
            // digits. hex(2) and hex(7) list one byte per character with NUL terminators, so "%a%"
            // gives 25,61,25,00.
            Assert.Equal(new[]
            {
                "REGEDIT4", "",
                "[HKEY_LOCAL_MACHINE\\Lines]",
                "\"b\"=hex:",
                "\"d\"=dword:0000abcd",
                "\"e\"=hex(2):25,61,25,00",
                "\"m\"=hex(7):78,00,79,00,00",
                "\"s\"=\"text\"",
                "",
                "[HKEY_LOCAL_MACHINE\\Lines\\Y]", "",
                "[HKEY_LOCAL_MACHINE\\Lines\\Z]", ""
            }, Export(new CERegistryKeyExporter("\\HKEY_LOCAL_MACHINE\\Lines", file, null), file));

            CERegistryKeyExporter unsorted = new CERegistryKeyExporter("\\HKEY_LOCAL_MACHINE\\Lines", file, null);
            unsorted.SortKeysAndValues = false;
            string[] lines = Export(unsorted, file);
            Assert.Equal(new[] { "\"s\"=\"text\"", "\"e\"=hex(2):25,61,25,00", "\"m\"=hex(7):78,00,79,00,00", "\"b\"=hex:" },
                lines.Skip(3).Take(4));
            Assert.Equal("[HKEY_LOCAL_MACHINE\\Lines\\Z]", lines[9]);
        }

        [Fact]
        public void AFailedValueIsReportedWithItsKeyAndCancelStopsTheExport()
        {
            using (CERegistryKey key = CERegistry.LocalMachine.CreateSubKey("Failing"))
            {
                key.SetValue("Large", ValType.Binary, new byte[4096]);
                key.CreateSubKey("Sub").Close();
            }
            // A full disk fails the write of the value's line.
            List<ExportErrorEventArgs> errors = new List<ExportErrorEventArgs>();
            CERegistryKeyExporter exporter = new CERegistryKeyExporter("\\HKEY_LOCAL_MACHINE\\Failing", "/dev/full", null);
            // The error event names the key and the value that failed, and Export still throws the
            // IOException afterwards.
            exporter.ExportErrorOccurred += (sender, e) => errors.Add(e);
            Assert.Throws<IOException>(() => exporter.Export());
            Assert.Equal("\\HKEY_LOCAL_MACHINE\\Failing", errors[0].RegistryKey.FullName);
            Assert.Equal("Large", errors[0].RegistryValue.Name);
            Assert.IsType<IOException>(errors[0].Exception);
            // The failed export has let the file go.
            File.OpenWrite("/dev/full").Close();

            string file = Path.GetTempFileName();
            List<string> found = new List<string>();
            exporter = new CERegistryKeyExporter("\\HKEY_LOCAL_MACHINE\\Failing", file, null);
            // The root key is reported too. Cancelling there stops the export before Sub, so the
            // file ends after the root's blank line.
            exporter.FoundRegistryKey += (sender, info) => { found.Add(info.Name); exporter.Cancel(); };
            Assert.Equal(new[] { "REGEDIT4", "", "[HKEY_LOCAL_MACHINE\\Failing]", "" }, Export(exporter, file));
            Assert.Equal(new[] { "Failing" }, found);

            // The dialog shows a value's error, then the last write's that ends the export, or that
            // one alone, on its own thread as Windows demands, and closes.
            Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                foreach (string keyName in new[] { "\\HKEY_LOCAL_MACHINE\\Failing", "\\HKEY_LOCAL_MACHINE\\Failing\\Sub" })
                    using (ExportDialog dialog = new ExportDialog(keyName, "/dev/full", new AppSettings()))
                    {
                        // Failing holds the large value and gets two error boxes. Sub holds no
                        // values and gets one.
                        Assert.Equal(Enumerable.Repeat("Error while exporting key.", keyName.EndsWith("Sub") ? 1 : 2), Find.MessageBoxesOf(() => Find.ShownUntilClosed(dialog)));
                        // After its errors the dialog has closed itself.
                        Assert.False(dialog.Visible);
                    }
            }
            finally
            {
                Control.CheckForIllegalCrossThreadCalls = false;
            }
        }
    }
}
