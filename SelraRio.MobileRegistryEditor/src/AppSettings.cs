using System;
using System.IO;
using System.Resources;
using System.Collections;
using System.Xml.Serialization;
using System.Reflection;

namespace SelraRio.MobileRegistryEditor
{
    /// <summary>
    /// User settings serialized to Settings.xml in LocalDataPath, together with process-wide
    /// localization resources.
    /// </summary>
    public class AppSettings
    {
#region Public Static Fields
       
        /// <summary>
        /// Local application data folder of the product, ends without backslash.
        /// </summary>
        [XmlIgnore]
        public static string LocalDataPath;

        /// <summary>
        /// Current ResourceManager for localization.
        /// </summary>
        [XmlIgnore]
        public static ResourceManager RM;


        #endregion

#region Private Fields

        /// <summary>
        /// Holds paths of nodes expanded in the last session.
        /// </summary>
        private ArrayList myNodes;
        /// <summary>
        /// -1 means no width has been saved yet. The constructor sets it, and deserialization
        /// overwrites it only when the XML contains a value.
        /// </summary>
        private int treeViewWidth;
        #endregion

#region Public Properties

        /// <summary>
        /// Total width of the TreeView control last time used.
        /// </summary>
        public int TreeViewWidth
        {
            get { return treeViewWidth; }
            set { treeViewWidth = value; }
        }     

        /// <summary>
        /// Paths of nodes expanded in the last session.
        /// </summary>
        [XmlElement(Type = typeof(NodeInfo))]
        public ArrayList MyNodes
        {
            get { return this.myNodes; }
        }

        #endregion

#region Constructors
        /// <summary>
        /// Initializes a new instance of AppSettings class.
        /// </summary>
        public AppSettings()
        {
            this.myNodes = new ArrayList();
            this.treeViewWidth = -1;
        }
        #endregion

#region Static Constructor

        /// <summary>
        /// Initializes LocalDataPath and RM.
        /// </summary>
        static AppSettings()
        {
            // The resource manager must be created first, because the data path below is built
            // from the resource strings CompanyName and ProductName.
            RM = new ResourceManager(
                "SelraRio.MobileRegistryEditor.Resources.GlobalStrings",
                Assembly.GetExecutingAssembly());
            string parentPath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), 
                AppSettings.GetString("CompanyName"));
            AppSettings.LocalDataPath =  Path.Combine(parentPath, AppSettings.GetString("ProductName"));
                
            // The folder is created at type load so that Save can write Settings.xml without
            // checking it. A failure here makes AppSettings unusable for the rest of the process.
            if (!Directory.Exists(AppSettings.LocalDataPath))
            {
                Directory.CreateDirectory(AppSettings.LocalDataPath);
            }
        }

        #endregion

#region Static Methods

        /// <summary>
        /// Never throws. A missing, unreadable or malformed file yields defaults, so a corrupt file
        /// silently resets the settings.
        /// </summary>
        internal static AppSettings Load()
        {
            try
            {
                string filePath = Path.Combine(AppSettings.LocalDataPath,"Settings.xml");
                XmlSerializer xs = new XmlSerializer(typeof(AppSettings));
                if (File.Exists(filePath))
                {
                    using (StreamReader sr = new StreamReader(filePath))
                    {
                        AppSettings appSettings = xs.Deserialize(sr) as AppSettings;
                        if (appSettings == null)
                        {
                            return new AppSettings();
                        }

                        return appSettings;
                    }
                }
                else
                {
                    return new AppSettings();
                }
            }
            catch
            {
                return new AppSettings();
            }
        }

        /// <summary>
        /// Overwrites Settings.xml and lets I/O exceptions reach the caller, unlike Load.
        /// </summary>
        internal static void Save(AppSettings appSettings)
        {
            string filePath = Path.Combine(AppSettings.LocalDataPath, "Settings.xml");
            XmlSerializer xs = new XmlSerializer(typeof(AppSettings));
            using (StreamWriter sw = new StreamWriter(filePath))
            {
                xs.Serialize(sw, appSettings);
            }
        }
        /// <summary>
        /// Gets a string from the resources of the application.
        /// </summary>
        /// <param name="stringName">Name of the string.</param>
        /// <returns>The localized string.</returns>
        internal static string GetString(string stringName)
        {
            return RM.GetString(stringName);
        }
#endregion
    }
}
