/*
 * Checks that the importer rebuilds a key tree written by the exporter. It also checks that a bad
 * file or a missing file name is reported as ErrorFound messages, not as exceptions.
 */
using System.Collections.Generic;
using System.IO;
using SelraRio.MobileRegistryEditor;
using Xunit;

namespace SelraRio.Tests
{
    [Collection("Device")]
    public class ImportTests
    {
        /// <summary>
        /// Collects the error messages in the order they are raised. They are complete once Import
        /// returns, because the tests read the list straight after the call.
        /// </summary>
        private static List<string> Import(string file)
        {
            List<string> errors = new List<string>();
            CERegistryKeyImporter importer = new CERegistryKeyImporter(file);
            importer.ErrorFound += (sender, e) => errors.Add(e.ErrorMessage);
            importer.Import();
            return errors;
        }

        [Fact]
        public void AnExportedKeyIsCreatedAgainByImport()
        {
            CERegistry.LocalMachine.CreateSubKey("Imported\\Level1\\Level2").Close();
            string file = Path.GetTempFileName();
            new CERegistryKeyExporter("\\HKEY_LOCAL_MACHINE\\Imported", file, null).Export();
            // The exported tree is deleted first, so only the import can bring Level2 back.
            CERegistry.LocalMachine.DeleteSubKey("Imported");

            Assert.Empty(Import(file));
            using (CERegistryKey key = CERegistryKey.GetKeyFromFullName("HKEY_LOCAL_MACHINE\\Imported\\Level1"))
                Assert.Equal(new[] { "Level2" }, key.GetSubKeyNames());
            File.Delete(file);
        }

        [Fact]
        public void ImportErrorsReachTheUser()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "REGEDIT4", "", "[HKEY_NOWHERE\\X]" });
            Assert.Equal(new[] { "Unknown root key: HKEY_NOWHERE\\X" }, Import(file));
            // A null file name still runs the import and yields a single error message.
            Assert.Equal(new[] { "No file was given to import." }, Import(null));
            File.Delete(file);
        }
    }
}
