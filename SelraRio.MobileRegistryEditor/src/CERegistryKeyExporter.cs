/*
 * Writes one registry key and everything under it to a text file in the REGEDIT4 .reg layout. It
 * runs either on the calling thread through Export, or on a thread-pool thread through BeginExport
 * and EndExport. Export opens the writer and the start key, then ExportKey walks the tree depth
 * first: each key's bracketed name, then its values through ExportValue, a blank line, and then
 * its subkeys in turn. The writer field is shared by these methods and is only valid while Export
 * runs. Cancel sets a flag that is checked before each key, value and subkey, so a cancelled
 * export keeps what it already wrote.
 */
using System;
using System.IO;
using System.Text;


namespace SelraRio.MobileRegistryEditor
{
    /// <summary>
    /// Carries an export failure to ExportErrorOccurred handlers. Key and value are both null when
    /// the failure ended the whole export, and both set when only one value could not be written.
    /// </summary>
    public class ExportErrorEventArgs : EventArgs
    {
        private CERegistryKey registryKey;
        private CERegistryValue registryValue; 
        private Exception exception;
        /// <summary>
        /// Gets the registry key where the export error occurred.
        /// </summary>
        public CERegistryKey RegistryKey
        {
            get { return this.registryKey; }
        }
        /// <summary>
        /// Gets the registry value where the export error occurred.
        /// </summary>
        public CERegistryValue RegistryValue
        {
            get { return this.registryValue; }
        }
        /// <summary>
        /// Gets the error exception.
        /// </summary>
        public Exception Exception
        {
            get { return this.exception; }
        }
        /// <summary>
        /// Initiatializes a new instance of ExportErrorEventArgs class.
        /// </summary>
        /// <param name="key">Registry key where the export error occurred.</param>
        /// <param name="val">Registry value where the export error occurred.</param>
        /// <param name="ex">Exception.</param>
        public ExportErrorEventArgs(CERegistryKey key, CERegistryValue val, Exception ex)
        {
            this.registryKey = key;
            this.registryValue = val;
            this.exception = ex;
        }
    }

    public class CERegistryKeyExporter
    {
        #region Delegate

        /// <summary>
        /// Matches Export's signature so that BeginExport can run it asynchronously through
        /// BeginInvoke.
        /// </summary>
        private delegate void ExportDelegate();

        #endregion

        #region Events

        /// <summary>
        /// Raised on the exporting thread, which is a thread-pool thread when BeginExport was used,
        /// so handlers that touch controls need to marshal to the UI thread.
        /// </summary>
        public event ExportErrorOccurredEventHandler ExportErrorOccurred;

        /// <summary>
        /// Raised once per key with that key's info, before the key's lines are written.
        /// </summary>
        public event FoundRegistryKeyEventHandler FoundRegistryKey;

        #endregion

        #region Fields

        private ExportDelegate exportDelegate;
        private string fullName;
        private object stateObject;
        private string filePath;
        /// <summary>
        /// Set by Cancel and read by ExportKey between items; nothing resets it, so a cancelled
        /// exporter stays cancelled.
        /// </summary>
        private bool isCancelled;
        /// <summary>
        /// Created by Export and used by ExportKey and ExportValue, so those two only work inside a
        /// running Export.
        /// </summary>
        private StreamWriter writer;
        private bool sortKeysAndValues;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether to sort keys and values.
        /// </summary>
        public bool SortKeysAndValues
        {
            get { return sortKeysAndValues; }
            set { sortKeysAndValues = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initiatializes a new instance of the CERegistryKeyExporter class.
        /// </summary>
        /// <param name="fullName">Full name of registry key.</param>
        /// <param name="filePath">File path.</param>
        /// <param name="stateObject">Custom state object.</param>
        public CERegistryKeyExporter(string fullName, string filePath, object stateObject)
        {
            // Sorting is on unless it is turned off before the export starts; Array.Sort then
            // orders names with the default string comparison.
            this.sortKeysAndValues = true; 
            this.isCancelled = false;
            // Initialize ExportDelegate.
            this.exportDelegate = new ExportDelegate(Export);
            this.fullName = fullName;
            this.filePath = filePath;
            this.stateObject = stateObject;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs Export on a thread-pool thread and passes the constructor's state object as the
        /// AsyncState; each call is paired with EndExport.
        /// </summary>
        public IAsyncResult BeginExport(AsyncCallback callBack)
        {
            return this.exportDelegate.BeginInvoke(callBack, this.stateObject);
        }

        /// <summary>
        /// Exports a registry key to a file.
        /// </summary>
        public void Export()
        {
            try
            {
                // Passing false overwrites any existing file, and the text is written as UTF-16.
                this.writer = new StreamWriter(this.filePath, false, Encoding.Unicode);
                this.writer.WriteLine("REGEDIT4");
                this.writer.WriteLine();
                CERegistryKey baseKey = CERegistryKey.GetKeyFromFullName(this.fullName);
                if (baseKey != null)
                {
                    this.ExportKey(baseKey);
                }
                baseKey.Close();
            }
            catch (Exception ex)
            {
                // Any failure outside a single value, such as opening the file or reading a key,
                // ends the export here and is reported with null key and value.
                if (this.ExportErrorOccurred != null)
                {
                    this.OnExportErrorOccurred(new ExportErrorEventArgs(null, null, ex));
                }
            }
            finally
            {
                // The writer runs in finally so that a partial file is still flushed and the
                // handle released after an error or a cancel, and after a flush that fails.
                if (this.writer != null)
                {
                    try
                    {
                        this.writer.Flush();
                    }
                    finally
                    {
                        this.writer.Close();
                    }
                }
            }
        }

        public void Cancel()
        {
            this.isCancelled = true;
        }

        /// <summary>
        /// Blocks until the asynchronous Export finishes; it needs the IAsyncResult that
        /// BeginExport returned.
        /// </summary>
        public void EndExport(IAsyncResult asyncResult)
        {
            this.exportDelegate.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Writes one key and recurses into its subkeys. The finally closes the key passed in, so
        /// each opened subkey is closed once its branch is done, also when an exception climbs out
        /// of it.
        /// </summary>
        private void ExportKey(CERegistryKey currKey)
        {
            try
            {
                // A cancelled export writes nothing more for this key, not even its header.
                if (this.isCancelled)
                    return;
                RegistryKeyInfo keyInfo = currKey.GetKeyInfo();
                if (this.FoundRegistryKey != null)
                {
                    this.OnFoundRegistryKey(keyInfo);
                }
                // Leading backslashes are dropped, so a full name \HKEY_LOCAL_MACHINE\Software is
                // written as [HKEY_LOCAL_MACHINE\Software].
                this.writer.WriteLine("[" + keyInfo.FullName.TrimStart('\\') + "]");
                if (keyInfo.ValueCount > 0)
                {
                    string[] valueNames = currKey.GetValueNames();
                    if (this.sortKeysAndValues)
                    {
                        Array.Sort(valueNames);
                    }
                    for (int i = 0; i < valueNames.Length; i++)
                    {
                        // Cancel is checked before each value, so a key can end up with only some
                        // of its values written.
                        if (this.isCancelled)
                            break;
                        CERegistryValue val = currKey.GetValue(valueNames[i]);
                        // Formatting errors are caught per value, so an unwritable value is
                        // reported with its key and value, and the rest of the key is still
                        // written.
                        try
                        {
                            this.ExportValue(val);
                        }
                        catch (Exception ex)
                        {
                            if (this.ExportErrorOccurred != null)
                            {
                                this.OnExportErrorOccurred(new ExportErrorEventArgs(currKey, val, ex));
                            }
                        }
                    }
                }
                // The blank line closes this key's block before any subkey header is written.
                this.writer.WriteLine();
                if (keyInfo.SubKeyCount > 0)
                {
                    string[] subKeyNames = currKey.GetSubKeyNames();
                    if (this.sortKeysAndValues)
                    {
                        Array.Sort(subKeyNames);
                    }
                    for (int i = 0; i < subKeyNames.Length; i++)
                    {
                        if (this.isCancelled)
                            break;
                        CERegistryKey subKey = currKey.OpenSubKey(subKeyNames[i]);
                        this.ExportKey(subKey);
                    }
                }
            }
            finally
            {
                currKey.Close();
            }
        }

        /// <summary>
        /// Formats one value as a .reg line. Backslashes and quotes in string data are escaped;
        /// names are written as they are.
        /// </summary>
        private void ExportValue(CERegistryValue val)
        {
            string line;
            switch (val.Type)
            {
                case ValType.String:
                    // Backslashes are doubled before quotes are escaped, so the backslash added
                    // before a quote is not doubled again: C:\x becomes C:\\x and a quote becomes
                    // \".
                    string data = val.Data.ToString().Replace("\\", "\\\\").Replace("\"", "\\\"");
                    // A value named Default is written as the key's default value, with @ instead
                    // of a quoted name.
                    if (val.Name == "Default")
                        line = string.Format("@=\"{0}\"", data);
                    else
                        line = string.Format("\"{0}\"=\"{1}\"", val.Name, data);
                    this.writer.WriteLine(line);
                    break;
                case ValType.ExpandString:
                    StringBuilder sb = new StringBuilder();
                    // The UTF-16 data is written in the ANSI code page as REGEDIT4 has it, one
                    // byte per character and one 00 per terminator, so "A" and its terminator
                    // "41,00,00,00" become "41,00".
                    byte[] ansiData = Encoding.Default.GetBytes(Encoding.Unicode.GetString(val.DataBuffer));
                    for (int i = 0; i < ansiData.Length; i++)
                    {
                        sb.AppendFormat("{0:x2},", ansiData[i]);
                    }
                    string s = string.Format("\"{0}\"=hex(2):{1}", val.Name, sb.ToString().TrimEnd(','));
                    this.writer.WriteLine(s);
                    break;
                case ValType.MultiString:
                    sb = new StringBuilder();
                    // Same ANSI conversion as ExpandString, so each list entry keeps one 00
                    // terminator and the final terminator that ends the list stays too.
                    ansiData = Encoding.Default.GetBytes(Encoding.Unicode.GetString(val.DataBuffer));
                    for (int i = 0; i < ansiData.Length; i++)
                    {
                        sb.AppendFormat("{0:x2},", ansiData[i]);
                    }
                        s = string.Format("\"{0}\"=hex(7):{1}",
                            val.Name, sb.ToString().TrimEnd(','));
                    this.writer.WriteLine(s);
                    break;
                case ValType.Binary:
                    sb = new StringBuilder();
                    for (int i = 0; i < val.DataBuffer.Length; i++)
                    {
                        sb.AppendFormat("{0:x2},", val.DataBuffer[i]);
                    }
                    // The trailing comma is removed here, and an empty buffer gives hex: followed
                    // by no bytes.
                    if (sb.Length > 0)
                        sb.Remove(sb.Length - 1, 1);
                    this.writer.WriteLine("\"{0}\"=hex:{1}", val.Name, sb.ToString());
                   break;
                case ValType.DWord:
                    // x8 pads to eight hex digits, so 255 is written as dword:000000ff.
                    s = string.Format("\"{0}\"=dword:{1:x8}", val.Name, val.Data);
                    this.writer.WriteLine(s);
                    break;
                default:
                    // Any other type is written as its data's string form in quotes.
                    this.writer.WriteLine(string.Format("\"{0}\"=\"{1}\"", val.Name, val.Data));
                    break;
            }
        }

        /// <summary>
        /// Callers check ExportErrorOccurred for null before calling this.
        /// </summary>
        protected virtual void OnExportErrorOccurred(ExportErrorEventArgs e)
        {
            this.ExportErrorOccurred(this, e);
        }

        protected virtual void OnFoundRegistryKey(RegistryKeyInfo keyInfo)
        {
            this.FoundRegistryKey(this, keyInfo);
        }

        #endregion

        
    }
}
