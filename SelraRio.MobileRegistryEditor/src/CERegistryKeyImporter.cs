/*
 * Reads a .reg file in the exporter's layout and creates each bracketed key it names under that
 * key's root. The header line is skipped, and every other line that is not a [key] line is
 * ignored. Any failure, a null path included, stops the import and is reported through ErrorFound
 * with line number 0.
 */
using System;
using System.IO;

namespace SelraRio.MobileRegistryEditor
{
    public class ImportErrorEventArgs : EventArgs
    {
        private int lineNumber;
        private string lineText;
        private string errorMessage;

        public int LineNumber
        {
            get { return lineNumber; }
        }

        public string LineText
        {
            get { return lineText; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
        }

        public ImportErrorEventArgs(int lineNumber, string lineText, string errorMessage)
        {
            this.lineText = lineText;
            this.errorMessage = errorMessage;
            this.lineNumber = lineNumber;
        }        
    }

    public class CERegistryKeyImporter
    {
        private string filePath;

        public event EventHandler<ImportErrorEventArgs> ErrorFound;

        public CERegistryKeyImporter(string filePath)
        {
            this.filePath = filePath;
        }

        public void Import()
        {
            try
            {
                if (this.filePath == null)
                {
                    ImportErrorEventArgs er = new ImportErrorEventArgs(0, null,
                        AppSettings.GetString("ImportErrorInvalidPath"));
                    this.OnErrorFound(er);
                    return;
                }
                char[] trimChars = new char[] {'[', ']'};
                using (StreamReader reader = new StreamReader(this.filePath))
                {
                    // This first read consumes the header line without checking it; an empty file
                    // makes the loop end at once.
                    string line = reader.ReadLine();
                    string currKeyName = "";
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Length > 0 && line.StartsWith("[") && line.EndsWith("]"))
                        {                            
                            // Trim removes every leading and trailing bracket, so
                            // [HKEY_LOCAL_MACHINE\Software\Acme] gives
                            // HKEY_LOCAL_MACHINE\Software\Acme.
                            currKeyName = line.Trim(trimChars);
                            this.CreateKey(currKeyName);
                            
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // An exception from any key ends the whole import, so keys later in the file are
                // not created.
                ImportErrorEventArgs er = new ImportErrorEventArgs(0, null, ex.Message);
                this.OnErrorFound(er);
            }
        }

        private void IsValidHeader(string headerLine)
        {
            
        }

        /// <summary>
        /// Creates a key from its full name as the exporter writes it, e.g.
        /// HKEY_LOCAL_MACHINE\Software\Acme, with every missing level below the root.
        /// </summary>
        private void CreateKey(string keyName)
        {
            CERegistryKey baseKey = CERegistryKey.GetBaseKey(keyName);
            if (baseKey == null)
                throw new ArgumentException("Unknown root key: " + keyName);
            // The created key is closed at once because only its existence is needed.
            baseKey.CreateSubKey(CERegistryKey.GetKeyPath(keyName)).Close();
        }

        /// <summary>
        /// Raises ErrorFound only when a handler is attached.
        /// </summary>
        public virtual void OnErrorFound(ImportErrorEventArgs e)
        {
            if (this.ErrorFound != null)
                this.ErrorFound(this, e);
        }
    }
}
