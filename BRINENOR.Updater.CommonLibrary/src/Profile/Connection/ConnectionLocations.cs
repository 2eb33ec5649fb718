using System.Collections.Generic;
using System.Linq;
using BRINENOR.Updater.CommonLibrary.Profile.Base;
using BRINENOR.Updater.CommonLibrary.Util;

namespace BRINENOR.Updater.CommonLibrary.Profile.Connection
{
    /// <summary>
    /// This class is used to hold the default search locations of clientconnection xml file alternative file name.
    /// </summary>
    public class ConnectionLocations : Locations
    {
        /// <summary>
        /// The same subkey is searched under both HKCU and HKLM and read by
        /// LoadMultipleClientConnectionFromRegistry.
        /// </summary>
        const string multipleConnectionRegistrySubKey = @"SOFTWARE\ValroTor\SDUP\MultipleConnection";
        /// <summary>
        /// Value name under SOFTWARE\ValroTor\SDUP, in both HKCU and HKLM, whose data is a path to a
        /// connection file.
        /// </summary>
        const string multipleConnectionPathRegistryName = "MULTIPLECONNECTIONPATH";
        /// <summary>
        /// Matches clientConnection.xml as well as suffixed names such as clientConnection2.xml.
        /// </summary>
        const string multipleConnectionXmlFileNameSearchPattern = "clientConnection*.xml";

        public const string MultipleConnectionNoMerge = "noMerge";
        public const string MultipleConnectionXmlFileName = "clientConnection.xml";

        readonly Dictionary<Microsoft.Win32.RegistryKey, string> registryKeyLocations;
        readonly Dictionary<string, string> registryPathNameLocations;
        readonly string defaultLocation;

        RegistryLocations _registryLocations;
        List<string> multipleConnectionLocation = new List<string>();
        List<string> singleConnectionLocation = new List<string>();

        public ConnectionLocations()
            : base()
        {
            _registryLocations = new RegistryLocations();

            // Keyed by hive. A second entry for the same hive would throw, since Add rejects
            // duplicate keys.
            registryKeyLocations = new Dictionary<Microsoft.Win32.RegistryKey, string> {
                { Microsoft.Win32.Registry.CurrentUser,  multipleConnectionRegistrySubKey },
                { Microsoft.Win32.Registry.LocalMachine, multipleConnectionRegistrySubKey },
            };

            // Keys are built from the hive's full name, e.g. HKEY_CURRENT_USER, plus the subkey,
            // which is the form Registry.GetValue takes.
            registryPathNameLocations = new Dictionary<string, string> {
                { Microsoft.Win32.Registry.CurrentUser.Name + @"\SOFTWARE\ValroTor\SDUP", multipleConnectionPathRegistryName }, 
                { Microsoft.Win32.Registry.LocalMachine.Name + @"\SOFTWARE\ValroTor\SDUP",  multipleConnectionPathRegistryName}, 
            };
            
            // Used whenever a path registry value is empty.
            defaultLocation = SDHelper.PathCombine(
                ApplicationSettings.UserSettingsFolder,  
                MultipleConnectionXmlFileName);
        }

        /// <summary>
        /// Returns the default registry key name where 
        /// the client connection can be overriden
        /// </summary>
        public Dictionary<string, string> RegistryPathLocations { get { return registryPathNameLocations; } }

        /// <summary>
        /// Returns the default registry key name where 
        /// the client connection can be overriden
        /// </summary>
        public Dictionary<Microsoft.Win32.RegistryKey, string> RegistryKeyLocations { get { return registryKeyLocations; } }

        /// <summary>
        /// Returns the default registry key name where 
        /// the client connection can be overriden
        /// </summary>
        public Dictionary<Microsoft.Win32.RegistryKey, string> DefaultRegistryLocations { get { return _registryLocations.DefaultRegistryLocations; } }

        /// <summary>
        /// Returns the default location from where the client connection settings should be loaded
        /// </summary>
        public string DefaultLocation { get { return defaultLocation; } }

        /// <summary>
        /// Gets a list of file in the specified directory.
        /// </summary>
        /// <param name="directoryPath"></param>
        /// <returns></returns>
        public static List<string> GetFileList(string directoryPath)
        {
            // Applies the clientConnection*.xml pattern, so other files in the folder are ignored.
            return GetFileList(directoryPath, multipleConnectionXmlFileNameSearchPattern);
        }
        
        /// <summary>
        /// Gets the file search pattern.
        /// </summary>
        protected override string FileSearchPattern { get { return multipleConnectionXmlFileNameSearchPattern; } }
    }
}
