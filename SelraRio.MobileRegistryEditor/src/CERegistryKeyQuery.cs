using System;


namespace SelraRio.MobileRegistryEditor
{
    /// <summary>
    /// Raised before subkeys are enumerated and carries the information for the key being queried.
    /// </summary>
    public class RegistryKeyQueryStartedEventArgs : EventArgs
    {
        private RegistryKeyInfo keyInfo;

        /// <summary>
        /// Gets RegistryKeyInfo object that transformed
        /// from a CERegistryKey object for which the query is started.
        /// </summary>
        public RegistryKeyInfo KeyInfo
        {
            get { return keyInfo; }
        }

        /// <summary>
        /// Initializes the RegistryKeyQueryStartedEventArgs instance.
        /// </summary>
        /// <param name="keyInfo">RegistryKeyInfo object that transformed
        /// from a CERegistryKey object for which the query is started.</param>
        public RegistryKeyQueryStartedEventArgs(RegistryKeyInfo keyInfo)
        {
            this.keyInfo = keyInfo;
        }
    }

    /// <summary>
    /// Carries the queried key, one entry per subkey found, and the caller's state object.
    /// </summary>
    public class RegistryKeyQueryFinishedEventArgs : EventArgs
    {
        private object stateObject;
        private RegistryKeyInfo keyInfo;
        private RegistryKeyInfo[] subKeyInfoList;

        /// <summary>
        /// Gets a custom state object.
        /// </summary>
        public object StateObject
        {
            get { return stateObject; }
        }

        /// <summary>
        /// Gets RegistryKeyInfo object that transformed from a CERegistryKey
        /// object for which the query is finished.
        /// </summary>
        public RegistryKeyInfo KeyInfo
        {
            get { return keyInfo; }
        }

        /// <summary>
        /// Gets array of RegistryKeyInfo objects that
        /// are transformed from CERegistryKey objects
        /// that are sub keys of the key for which the query is finished.
        /// </summary>
        public RegistryKeyInfo[] SubKeyInfoList
        {
            get { return subKeyInfoList; }
        }

        /// <summary>
        /// Initializes the RegistryQueryFinishedEventArgs instance.
        /// </summary>
        /// <param name="keyInfo">RegistryKeyInfo object that transformed from a CERegistryKey
        /// object for which the query is finished.</param>
        /// <param name="subKeyInfoList">Array of RegistryKeyInfo objects that
        /// are transformed from CERegistryKey objects
        /// that are sub keys of the key for which the query is finished.</param>
        /// <param name="stateObject">A custom state object.</param>
        public RegistryKeyQueryFinishedEventArgs(RegistryKeyInfo keyInfo, RegistryKeyInfo[] subKeyInfoList, object stateObject)
        {
            this.keyInfo = keyInfo;
            this.subKeyInfoList = subKeyInfoList;
            this.stateObject = stateObject;
        }
    }

    /// <summary>
    /// Lists the immediate subkeys of one device registry key, raising an event for each subkey and
    /// a final event carrying all of them.
    /// </summary>
    public class CERegistryKeyQuery
    {
        #region Events

        /// <summary>
        /// Raised when a query exception occurs.
        /// </summary>
        public event ExceptionOccurredEventHandler ExceptionOccurred;

        /// <summary>
        /// Raised when a sub key has been found for a CERegistryKey object.
        /// </summary>
        public event FoundRegistryKeyEventHandler FoundRegistryKey;

        public event RegistryKeyQueryStartedEventHandler QueryStarted;

        public event RegistryKeyQueryFinishedEventHandler QueryFinished;

        #endregion

        #region Fields

        private object stateObject;

        private string keyFullName;
        private bool isStopped;
        private CERegistryKey baseKey;
        #endregion

        #region Properties

        /// <summary>
        /// Gets base key for the current query.
        /// </summary>
        public CERegistryKey BaseKey
        {
            get { return baseKey; }
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of CERegistryKeyQuery class.
        /// </summary>
        /// <param name="keyPathAndName">Path and name of the registry key.</param>
        /// <param name="stateObject">Custom state object.</param>
        internal CERegistryKeyQuery(string keyPathAndName, object stateObject)
        {
            // The root is resolved from the full path, and the surrounding backslashes are removed
            // so that IsBaseKey and GetKeyPath receive a name such as "HKEY_LOCAL_MACHINE\Comm".
            this.baseKey = CERegistryKey.GetBaseKey(keyPathAndName);
            this.keyFullName = keyPathAndName.Trim('\\');
            this.stateObject = stateObject;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Starts to query a registry key.
        /// </summary>
        /// <returns>True indicates that query has started successfully, false indicates failures.</returns>
        public bool Start()
        {
            try
            {
                CERegistryKey key;
                if (CERegistryKey.IsBaseKey(keyFullName))
                {
                    key = this.baseKey;
                }
                else
                {
                    key = this.baseKey.OpenSubKey(CERegistryKey.GetKeyPath(keyFullName));
                }
                RegistryKeyInfo kInfo = key.GetKeyInfo();
                if (QueryStarted != null)
                {
                    OnQueryStarted(new RegistryKeyQueryStartedEventArgs(kInfo));
                }
                
                // The array is sized from SubKeyCount read before enumeration. If subkeys are
                // added on the device during the loop, the index overruns the array and the query
                // fails. If subkeys are removed, the trailing entries stay null.
                RegistryKeyInfo[] subKeys = new RegistryKeyInfo[kInfo.SubKeyCount];
                int index = 0;
                // 256 characters is the enumeration buffer. RegEnumKeyEx overwrites capacity with
                // the name length, excluding the terminator, so it must be reset before every
                // call.
                char[] buffer = new char[256];
                int capacity = 256;
                int retVal;

                retVal = NativeMethods.RegEnumKeyEx(key.Handle, index,
                    buffer, ref capacity, 0, null, 0, 0);

                int subKeyIndex = 0;
                while (retVal != NativeMethods.ERROR_NO_MORE_ITEMS)
                {
                    if (this.isStopped)
                        break;
                   
                    // Only the first capacity characters are used, because the buffer still holds
                    // characters from earlier, longer names.
                    string currKeyName = new string(buffer, 0, capacity);
                    using (CERegistryKey subKey = key.OpenSubKey(currKeyName))
                    {
                        RegistryKeyInfo subKeyInfo = subKey.GetKeyInfo();
                        if (FoundRegistryKey != null)
                        {
                            OnFoundRegistryKey(currKeyName, subKeyInfo);
                        }
                        subKeys[subKeyIndex] = subKeyInfo;
                        
                        index++;
                        capacity = 256;
                        retVal = NativeMethods.RegEnumKeyEx(key.Handle, index, buffer,
                            ref capacity, 0, null, 0, 0);
                    }
                    subKeyIndex++;
                }
                // The key is closed here whether it is a subkey opened above or the shared base
                // key, and it is not closed when an exception is thrown.
                key.Close();
                // A stopped query returns true but never raises QueryFinished, so callers that
                // wait for that event must handle the stop themselves.
                if (!isStopped && QueryFinished != null)
                {                 
                    OnQueryFinished(new RegistryKeyQueryFinishedEventArgs(kInfo, subKeys,stateObject));
                }
                return true;
            }
            catch (Exception ex)
            {
                if (this.ExceptionOccurred != null)
                {
                    this.OnExceptionOccurred(ex);
                }
                return false;
            }
        }

        /// <summary>
        /// Stops a running query.
        /// </summary>        
        public void Stop()
        {
            this.isStopped = true;
        }

        #endregion

        #region Event Trigger Methods

        protected virtual void OnExceptionOccurred(Exception ex)
        {
            this.ExceptionOccurred(this, ex);
        }

        protected virtual void OnFoundRegistryKey(string keyName, RegistryKeyInfo keyInfo)
        {
            this.FoundRegistryKey(this, keyInfo);
        }

        protected virtual void OnQueryFinished(RegistryKeyQueryFinishedEventArgs e)
        {
            this.QueryFinished(this, e);
        }

        protected virtual void OnQueryStarted(RegistryKeyQueryStartedEventArgs e)
        {
            this.QueryStarted(this, e);
        }
        #endregion

        
    }
}
