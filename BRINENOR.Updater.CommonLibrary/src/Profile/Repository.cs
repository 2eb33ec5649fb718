/*
 * Keeps a set of profile folders on disk, each a directory with a profile.xml plus settings and
 * files subfolders, and tracks them in memory in a dictionary keyed by profile path. Static
 * helpers read and rewrite an XML list of known profile locations, stored in either the per-user
 * or the shared application data folder. Instance methods create, clone, load, rename, save,
 * publish and delete profiles and manage folders and files under them. After most changes
 * LoadSubFolders walks the directory tree and raises FolderContentRemoved and FolderAdded events
 * so a listener can rebuild its view. Saving serializes an encrypted deep clone, while loading
 * decrypts the connection user data in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using BRINENOR.Updater.CommonLibrary.Profile.Manager;
using BRINENOR.Updater.CommonLibrary.Profile.Events;
using BRINENOR.Updater.CommonLibrary.Util;
using BRINENOR.Updater.CommonLibrary.Encryption;
using BRINENOR.Updater.CommonLibrary.Logging;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using BRINENOR.Updater.CommonLibrary.Product;
using System.Net.NetworkInformation;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using System.Xml.Linq;
using BRINENOR.Updater.CommonLibrary.Profile.ProfileManager;

namespace BRINENOR.Updater.CommonLibrary.Profile
{
    /// <summary>
    /// Holds one root directory and the profiles read from it. Load treats the root itself as the
    /// profile folder, so it adds at most one profile. IsSpecialFolder, and through CreateFolder
    /// every folder event, builds its regex from rootDirectory, so the root must be set before
    /// those are used.
    /// </summary>
    public class Repository
    {
        /// <summary>
        /// Registry subkey opened read-only by LoadRegistryKey; KeyName is the value read from it.
        /// </summary>
        private const string RepositoryRegistrySubKey = @"SOFTWARE\ValroTor\SDUPAdmin";
        private const string KeyName = "RepositoryPath";

        private const string KeyNameMultipleRepository = "RepositoryPaths";
        /// <summary>
        /// Relative path that ProfileLocationPath combines with the user or the shared application
        /// data folder.
        /// </summary>
        private const string ProfileLocationsPath = @"settings\profileLocations.xml";

        /// <summary>
        /// Relative path; any value given to RootDirectory is combined with the local application
        /// data folder by ChangeRoot.
        /// </summary>
        public const string DefaultRootFolder = @"ValroTor\SDUP\Profiles";
        public const string MsiFolderName = "Msi";

        private string rootDirectory;

        /// <summary>
        /// Keyed by ProfileFolder.Path, the same key used by the indexer and by every lookup by
        /// profile path below.
        /// </summary>
        private IDictionary<string, ProfileFolder> profiles = new Dictionary<string, ProfileFolder>();

        /// <summary>
        /// Raised by Load after the dictionary is emptied and before any profile is reloaded.
        /// </summary>
        public event EventHandler RepositoryCleared;

        public event EventHandler<ProfileEventArgs> ProfileAdded;
        public event EventHandler<ProfileEventArgs> ProfileRemoved;
        public event EventHandler<ProfileRenamedEventArgs> ProfileRenamed;

        public event EventHandler<FolderEventArgs> FolderAdded;
        public event EventHandler<FolderEventArgs> FolderContentRemoved;
        /// <summary>
        /// Raised by ConfirmOverwriteFiles with the clashing file names; a handler sets Cancel to
        /// stop the copy or move.
        /// </summary>
        public event EventHandler<OverwriteFileEventArgs> OverwriteFiles;

        public event EventHandler<FolderEventArgs> FolderContentChanged;

        public event EventHandler<FolderRenamedEventArgs> FolderRenamed;

        /// <summary>
        /// Leaves rootDirectory null; RootDirectory must be set before the instance methods that
        /// build paths from it are used.
        /// </summary>
        public Repository()
        {
        }

        /// <summary>
        /// creates the Repository with a given root directory
        /// </summary>
        /// <param name="rootDirectory"></param>
        public Repository(string rootDirectory)
        {
            // Goes through the setter, so the value is resolved under local application data and
            // the folder is created if missing.
            this.RootDirectory = rootDirectory;
        }

        public string RootDirectory
        {
            get
            {
                return this.rootDirectory;
            }
            set
            {
                // only update when not the same value
                if (this.rootDirectory != value)
                {
                    ChangeRoot(value);
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown path instead of throwing.
        /// </summary>
        public ProfileFolder this[string profilePath]
        {
            get
            {
                if (this.profiles.ContainsKey(profilePath))
                {
                    return this.profiles[profilePath];
                }
                return null;
            }
        }

        public ICollection<ProfileFolder> Profiles
        {
            get
            {
                // A live view of the dictionary values, so it reflects later additions and
                // removals.
                return this.profiles.Values;
            }
        }

        /// <summary>
        /// Creates a new profile in the repository with a unique profile folder name
        /// </summary>
        /// <returns></returns>
        public ProfileFolder Create()
        {
            // Asks FileManager for a folder name inside the root derived from "New profile" that
            // does not clash with an existing folder.
            string folderName = FileManager.GetUniqueFolderName(this.rootDirectory, "New profile");
            ProfileFolder profile = new ProfileFolder(string.Empty);
            // Only RootPath is set here; Name keeps whatever the constructor gave it.
            profile.RootPath = SDHelper.PathCombine(this.rootDirectory, folderName);

            License license = License.Load();

            // The licensed folder names are passed as extra structure, so Save creates each of
            // them under profile.Path alongside the settings and files folders.
            Save(profile, license.AvailableFinalFolders);

            // Dictionary.Add throws ArgumentException if a profile with the same Path is already
            // loaded.
            this.profiles.Add(profile.Path, profile);

            // ProfileAdded is raised before LoadSubFolders, so listeners see the profile before
            // its folder events arrive.
            OnProfileAdded(profile);

            LoadSubFolders(profile.Path);

            return profile;
        }

        /// <summary>
        /// Creates a new profile based on the settings of an existing profile an copies (not moves) the contents of the Files folder 
        /// </summary>
        /// <returns></returns>
        public ProfileFolder Create(ProfileFolder sourceProfile)
        {
            // The new folder name is derived from the source profile name and made unique within
            // the root.
            string folderName = FileManager.GetUniqueFolderName(this.rootDirectory, sourceProfile.Name);
            string folderPath = SDHelper.PathCombine(this.rootDirectory, folderName);

            // deep clone the source profile
            ProfileFolder profile = new ProfileFolder(sourceProfile);
            profile.RootPath = folderPath;
            // The clone's name is set to the unique folder name, so it may differ from the source
            // name.
            profile.Name = folderName;

            // copy all the content of the source profiles Files folder 
            FileManager.CopyDirectory(sourceProfile.FilesFolder, profile.FilesFolder);

            // No extra folder list is passed, so only the settings and files folders are ensured;
            // extra folders come over only if they sit inside the copied files folder.
            Save(profile);

            this.profiles.Add(profile.Path, profile);

            OnProfileAdded(profile);

            LoadSubFolders(profile.Path);

            return profile;
        }

        /// <summary>
        /// Read-modify-write of the location list: the file is rewritten only when the location is
        /// not already present under ProfileLocationEqualityComparer.
        /// </summary>
        public static void SaveRepositoryPath(ProfileManager.ProfileLocation newprofileLocation)
        {
            List<ProfileLocation> repositoryPaths = GetRepositoryPaths();

            if (repositoryPaths == null)
            {
                repositoryPaths = new List<ProfileLocation>();
            }

            if (!repositoryPaths.Contains(newprofileLocation, new ProfileLocationEqualityComparer()))
            {
                repositoryPaths.Add(newprofileLocation);

                SaveRepositoryPaths(repositoryPaths);
            }
        }

        public static void RemoveRepositoryPath(string path)
        {
            // The list is reloaded from disk, so removals made through another Repository instance
            // are seen.
            List<ProfileLocation> repositoryPaths = GetRepositoryPaths();

            if (repositoryPaths == null)
            {
                return;
            }

            // string.Equals is ordinal and case-sensitive, so "C:\Profiles" does not remove an
            // entry stored as "c:\profiles"; the file is written only when at least one entry
            // went.
            if (repositoryPaths.RemoveAll(profileLocationItem => string.Equals(profileLocationItem.Path, path)) > 0)
            {
                SaveRepositoryPaths(repositoryPaths);
            }
        }

        private static void SaveRepositoryPaths(List<ProfileLocation> profileLocations)
        {
            string profileLocationsPath = ProfileLocationPath;

            // Goes to whichever file ProfileLocationPath picks, so when only the shared program
            // data file exists, updates are written back to it.
            XmlUtil.SaveXmlFile(profileLocationsPath, profileLocations);
        }

        /// <summary>
        /// Returns the stored list as is, with no validity filtering of its own.
        /// </summary>
        public static List<ProfileLocation> GetValidRepositories()
        {
            return GetRepositoryPaths();
        }

        public static List<ProfileLocation> GetRepositoryPaths()
        {
            string profileLocationsPath = ProfileLocationPath;
            List<ProfileLocation> repositoryPaths = null;

 
            if (!string.IsNullOrEmpty(profileLocationsPath))
            {
                repositoryPaths = XmlUtil.LoadXmlFile<List<ProfileLocation>>(profileLocationsPath);
            }

            // A missing file, or a load that yields null, becomes an empty list, so callers never
            // get null from here.
            if (repositoryPaths == null)
            {
                repositoryPaths = new List<ProfileLocation>();
            }

            return repositoryPaths;
        }

        static void RefreshRepositoryPaths()
        {
            List<ProfileLocation> profileLocations = GetRepositoryPaths();
            // A location is kept only when a ProfileFolder rooted at its path reports both IsValid
            // and IsProfileXml.
            var validPaths = profileLocations.FindAll(repositoryPath =>
                {
                    ProfileFolder repository = new ProfileFolder() { RootPath = repositoryPath.Path };

                    return (repository.IsValid && repository.IsProfileXml);
                });

            // Rewrites the file only when at least one location was dropped.
            if (profileLocations.Count != validPaths.Count)
            {
                SaveRepositoryPaths(validPaths);
            }
        }

    
        /// <summary>
        /// Returns the full path to profileLocations.xml 
        /// </summary>
        public static string ProfileLocationPath
        {
            get
            {
                // Lookup order is per-user file first, then the shared program data file.
                Func<string, bool> fileExist = path => File.Exists(path);

                string profileLocationPath = SDHelper.PathCombine(ApplicationSettings.SDUPUserApplicationDataFolder, ProfileLocationsPath);
                if (fileExist(profileLocationPath))
                {
                    return profileLocationPath;
                }

                string programDataProfileLocationPath = SDHelper.PathCombine(ApplicationSettings.SDUPApplicationDataFolder, ProfileLocationsPath);
                if (fileExist(programDataProfileLocationPath))
                {
                    return programDataProfileLocationPath;
                }

                //Return the preferred path
                return profileLocationPath;
            }
        }

        /// <summary>
        /// Creates the directory when missing and returns the path; returns null for a null or
        /// empty path, or after logging any failure to create it.
        /// </summary>
        private static string LoadRepositoryPath(string path)
        {
            try
            {
                if (!string.IsNullOrEmpty(path))
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    return path;
                }
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
            }
            return null;
        }

        private static string LoadRegistryKey(RegistryKey hive)
        {
            // Opened read-only; a missing subkey or a missing value both lead to null.
            RegistryKey registryKey = hive.OpenSubKey(RepositoryRegistrySubKey, false);

            if (registryKey == null)
            {
                return null;
            }

            return (string)registryKey.GetValue(KeyName, null);
        }

        /// <summary>
        /// Clears the profiles, fires an event to update the UI and then loads all available profiles from the repository
        /// </summary>
        public void Load()
        {
            // Clearing before raising RepositoryCleared lets listeners drop old nodes before
            // LoadProfile raises ProfileAdded for the new one.
            this.profiles.Clear();
            OnRepositoryCleared();

            if (Directory.Exists(this.rootDirectory))
            {
                // The root directory itself is read as the profile folder, with no name override.
                ProfileFolder profile = LoadProfile(this.rootDirectory, "");

                // LoadProfile returns null when profile.xml is missing or cannot be deserialized;
                // the fallback profile is built in memory only and raises no events.
                if (profile == null)
                    profile = GetDefaultProfile();

                // Add cannot clash here because the dictionary was cleared at the start of Load.
                if (profile != null)
                    this.profiles.Add(profile.Path, profile);
            }
        }

        /// <summary>
        /// Returns null when the root is unset or missing, otherwise a profile named after the
        /// root's last segment, e.g. a root ending in "\Profiles\Alpha" gives "Alpha".
        /// </summary>
        private ProfileFolder GetDefaultProfile()
        {
            if (rootDirectory == null || !Directory.Exists(rootDirectory))
                return null;

            ProfileFolder profile = new ProfileFolder();

            profile.RootPath = rootDirectory;
            profile.Name = Path.GetFileName(rootDirectory);

            return profile;
        }

        /// <summary>
        /// Reads profile.xml from profileFolder, fills in the connection by hand when needed,
        /// decrypts it, raises ProfileAdded and walks its subfolders. Any failure is logged and
        /// swallowed: the result is null if deserialization failed, or a partly set up profile if a
        /// later step threw.
        /// </summary>
        public ProfileFolder LoadProfile(string profileFolder, string profileName = "")
        {
            ProfileFolder profile = null;
            string profilexmlPath = SDHelper.PathCombine(profileFolder, "profile.xml");

            XmlSerializer xs = new XmlSerializer(typeof(ProfileFolder));
            StreamReader sr = null;

            try
            {
                sr = new StreamReader(profilexmlPath);
                profile = (ProfileFolder)xs.Deserialize(sr);

                // When deserialization yields no connection settings, the Connection element is
                // re-read by hand from the same file.
                if (profile.Connection.ConnectionSettingsCount == 0)
                {
                    profile.Connection = FillConnectionFallback(profilexmlPath);
                }

                // RootPath comes from the folder that was read, not from the XML.
                profile.RootPath = profileFolder;

                if (!string.IsNullOrEmpty(profileName))
                {
                    profile.Name = profileName;
                }

                // Decryption runs after the fallback, so settings from either source are
                // decrypted.
                ClientConnectionHelper.DecryptUserData(profile.Connection);
                
                OnProfileAdded(profile);
                LoadSubFolders(profile.Path);
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
                Console.WriteLine(ex.Message);
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }
            return profile;
        }

        /// <summary>
        /// Builds a ClientConnection with a single ConnectionSettings entry by reading the
        /// Connection elements of profile.xml directly. Parse errors in element values are logged
        /// and rethrown wrapped in a new Exception, which LoadProfile then catches and logs.
        /// </summary>
        private ClientConnection FillConnectionFallback(string profilePath)
        {
            StreamReader streamReader = new StreamReader(profilePath);
            var xmlRoot = XDocument.Load(streamReader);

            var connectionSettings = new ConnectionSettings();
            var clientSettings = new ClientSettings();

            try
            {
                // Matches Connection elements at any depth; the loop below visits the child
                // elements of all of them.
                var connectionItems = xmlRoot.Descendants("Connection");

                foreach (XElement connectionItem in connectionItems.Elements())
                {
                    // Empty elements are skipped, so their settings keep the defaults of a new
                    // ConnectionSettings or ClientSettings.
                    if (!string.IsNullOrEmpty(connectionItem.Value))
                    {
                        switch (connectionItem.Name.LocalName)
                        {
                            case "UserName":
                                connectionSettings.UserName = connectionItem.Value;
                                break;
                            case "Password":
                                connectionSettings.Password = connectionItem.Value;
                                break;
                            case "Timeout":
                                // Convert.ToInt32 throws FormatException on a non-numeric value,
                                // which the catch below wraps.
                                connectionSettings.Timeout = Convert.ToInt32(connectionItem.Value);
                                break;
                            case "UsePassiveConnection":
                                connectionSettings.UsePassiveConnection = Convert.ToBoolean(connectionItem.Value);
                                break;
                            case "KeepConnectionAlive":
                                connectionSettings.KeepConnectionAlive = Convert.ToBoolean(connectionItem.Value);
                                break;
                            case "Encrypted":
                                connectionSettings.Encrypted = Convert.ToBoolean(connectionItem.Value);
                                break;
                            case "RunOnce":
                                clientSettings.RunOnce = Convert.ToBoolean(connectionItem.Value);
                                break;
                            case "ProcessValidationEnabled":
                                clientSettings.ProcessValidationEnabled = Convert.ToBoolean(connectionItem.Value);
                                break;
                            case "ConnectionType":
                                ConnectionType connectionType;
                                // An unknown connection type name leaves the default in place
                                // instead of failing.
                                if (Enum.TryParse(connectionItem.Value, out connectionType))
                                {
                                    connectionSettings.ConnectionType = connectionType;
                                }
                                break;
                            case "Proxy":
                                // Descendants covers nested proxy elements too; each is matched by
                                // its local name.
                                foreach (XElement proxyItem in connectionItem.Descendants())
                                {
                                    if (!string.IsNullOrEmpty(proxyItem.Value))
                                    {
                                        switch (proxyItem.Name.LocalName)
                                        {
                                            case "Type":
                                                ProxyMode value;
                                                // An unparsable proxy type skips this element and
                                                // moves to the next proxy item.
                                                if (!Enum.TryParse(proxyItem.Value, out value))
                                                    continue;
                                                connectionSettings.Proxy.Type = value;
                                                break;
                                            case "Server":
                                                connectionSettings.Proxy.Server = proxyItem.Value;
                                                break;
                                            case "UserName":
                                                connectionSettings.Proxy.UserName = proxyItem.Value;
                                                break;
                                            case "Password":
                                                connectionSettings.Proxy.Password = proxyItem.Value;
                                                break;
                                            case "Port":
                                                connectionSettings.Proxy.Port = Convert.ToInt32(proxyItem.Value);
                                                break;
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }

                // Reads the Source attribute of each Connection element; with several Connection
                // elements the last one wins.
                foreach (var item in connectionItems.Attributes())
                {
                    if (item.Name.LocalName == "Source")
                    {
                        connectionSettings.UriString = item.Value;
                    }
                }

                ClientConnection connection = new ClientConnection(new List<ConnectionSettings>() { connectionSettings }, clientSettings);
                return connection;
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);

                throw new Exception("Failed to parse connection in profile.xml", ex);
            }
            finally
            {
                if (streamReader != null)
                {
                    streamReader.Close();
                }
            }
        }

        /// <summary>
        /// Static loader with no events, no folder walk and no connection fallback; RootPath is the
        /// file's directory, decrypt errors are ignored and any other failure is logged and gives
        /// null.
        /// </summary>
        public static ProfileFolder LoadProfileData(string filePath)
        {
            ProfileFolder profile = null;

            XmlSerializer xs = new XmlSerializer(typeof(ProfileFolder));
            StreamReader sr = null;

            try
            {
                sr = new StreamReader(filePath);

                profile = (ProfileFolder)xs.Deserialize(sr);

                TryUncryptProfileData(profile);

                profile.RootPath = Path.GetDirectoryName(filePath);

            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }

            return profile;
        }

        /// <summary>
        /// Swallows every exception, so the profile is returned with its connection data as it was
        /// read.
        /// </summary>
        private static void TryUncryptProfileData(ProfileFolder profile)
        {
            try
            {
                ClientConnectionHelper.DecryptUserData(profile.Connection);
            }
            catch (Exception)
            {
                // ignored 
            }
        }

        /// <summary>
        /// Writes every loaded profile without extra folder structure.
        /// </summary>
        public void Save()
        {
            // save all profiles
            foreach (ProfileFolder profile in this.profiles.Values)
            {
                Save(profile, null);
            }
        }

        /// <summary>
        /// An unknown path is ignored silently.
        /// </summary>
        public void Save(string profilePath)
        {
            if (this.profiles.ContainsKey(profilePath))
            {
                Save(this.profiles[profilePath]);
            }
        }

        /// <summary>
        /// An unknown path is ignored silently.
        /// </summary>
        public void DeleteProfile(string profilePath)
        {
            if (this.profiles.ContainsKey(profilePath))
            {
                DeleteProfile(this.profiles[profilePath]);
            }
        }
        public void DeleteProfile(ProfileFolder profile)
        {
            // The directory is deleted first; if that throws, the profile stays in the dictionary
            // and no event is raised.
            FileManager.DeleteDirectory(profile.RootPath, false);
            this.profiles.Remove(profile.Path);
            OnProfileRemoved(profile);
        }

        public void Publish(ProfileFolder profileFolder, string destinationPath)
        {
            // A compressor is used only when the default connection settings are marked encrypted.
            ProfileCompiler profileCompiler = new ProfileCompiler(profileFolder.Connection.DefaultConnectionSettings.Encrypted ? Compressor.Default : null);
            Exporter exporter = new Exporter(profileCompiler);
            exporter.PublishProfile(destinationPath, profileFolder);
            // Set after PublishProfile returns, so a failed export keeps the previous date and
            // folder.
            profileFolder.LastExportDate = DateTime.Now;
            // save path so it can be re-exported next time
            profileFolder.LastExportFolder = destinationPath;
            Save(profileFolder, null);
        }

        /// <summary>
        /// Public overload that saves without creating extra folders.
        /// </summary>
        public static void Save(ProfileFolder profile)
        {
            Save(profile, null);
        }

        /// <summary>
        /// An unknown path is ignored silently.
        /// </summary>
        public void RenameProfile(string profilePath, string newName)
        {
            if (this.profiles.ContainsKey(profilePath))
            {
                ProfileFolder profile = this.profiles[profilePath];
                RenameProfile(profile, newName);
            }
        }

        /// <summary>
        /// Adds a new folder to the Files folder structure
        /// </summary>
        /// <param name="parentFolder"></param>
        /// <param name="folderName"></param>
        /// <returns></returns>
        public Folder AddFolder(string parentFolder, string folderName)
        {
            // get a unique folder name
            if(string.IsNullOrEmpty(folderName))
                folderName = FileManager.GetUniqueFolderName(parentFolder, "New folder");

            string folderPath = SDHelper.PathCombine(parentFolder, folderName);

            Directory.CreateDirectory(folderPath);

            Folder folder = CreateFolder(folderPath);
            // Only FolderAdded is raised; the new folder is not walked with LoadSubFolders.
            OnFolderAdded(folder);

            return folder;
        }

        /// <summary>
        /// Renames an existing profile including the RootFolder name
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="newName"></param>
        public void RenameProfile(ProfileFolder profile, string newName)
        {
            // The new root is a sibling of the old one, named with the file-name-safe form of
            // newName.
            string newRootPath = SDHelper.PathCombine(new DirectoryInfo(profile.RootPath).Parent.FullName, FileManager.GetValidFileName(newName));

            // move and thereby rename the directory; the repository's root is the profile folder
            Directory.Move(profile.RootPath, newRootPath);
            // Assigned directly, bypassing the RootDirectory setter and ChangeRoot, so the moved
            // path is kept as is.
            this.rootDirectory = newRootPath;

            // inform the tree before we update the path and name
            OnFolderContentRemoved(CreateFolder(profile.Path));

            // remove the profile with the old name and path from the list of profiles
            this.profiles.Remove(profile.Path);

            // create a new clone of the profile with new settings
            ProfileFolder newProfile = new ProfileFolder(profile);
            // Name keeps newName as given, while the folder uses its file-name-safe form, so the
            // two can differ.
            newProfile.Name = newName;
            newProfile.RootPath = newRootPath;
            // Writes profile.xml into the moved folder so it reflects the new name and location.
            Save(newProfile);

            // re-add the clone with a new path
            this.profiles.Add(newProfile.Path, newProfile);

            // The old profile object is passed so listeners can find the node that still has the
            // old path.
            OnProfileRenamed(profile, newProfile.Name, newProfile.Path);
            this.LoadSubFolders(newProfile.Path);
        }

        /// <summary>
        /// Rename an existing folder in the Files folder structure
        /// </summary>
        /// <param name="parentFolder"></param>
        /// <param name="oldName"></param>
        /// <param name="newName"></param>
        /// <returns>The new path of the folder</returns>
        public string RenameFolder(string parentFolder, string oldName, string newName)
        {
            // Both paths share the same parent, so this only renames within that parent.
            string oldPath = SDHelper.PathCombine(parentFolder, oldName);
            string newPath = SDHelper.PathCombine(parentFolder, newName);

            // Refuses an existing target before moving anything.
            if (Directory.Exists(newPath))
            {
                throw new IOException("File already exists.");
            }

            // move and thereby rename the directory
            FileManager.MoveDirectory(oldPath, newPath);


            // CreateFolder works on the path string only, so it can describe the old path even
            // though that folder no longer exists.
            OnFolderRenamed(CreateFolder(oldPath), newPath);

            // re-load the files and folders for the new foldername
            LoadSubFolders(newPath);

            return newPath;
        }

        /// <summary>
        /// Deletes a folder including all files and sub folders 
        /// </summary>
        /// <param name="folderName"></param>
        public void DeleteFolder(string folderName)
        {
            // A missing folder is ignored; no event is raised either way.
            if (Directory.Exists(folderName))
            {
                FileManager.DeleteDirectory(folderName, false);
            }
        }

        public void AddFiles(IList<string> fileList, string destinationFolder)
        {
            // A null or empty list does nothing and raises no event.
            if (fileList != null && fileList.Count > 0)
            {
                // make sure we do not allow overwriting of existing files
                if (!ConfirmOverwriteFiles(fileList, destinationFolder))
                {
                    // overwrite denied
                    return;
                }

                FileManager.Copy(fileList.ToArray(), destinationFolder);
                // The destination is re-walked before FolderContentChanged is raised, so listeners
                // get its subfolders first.
                LoadSubFolders(destinationFolder);
                OnFolderContentChanged(CreateFolder(destinationFolder));
            }
        }

        public void MoveFiles(IList<string> fileList, string destinationFolder)
        {
            if (fileList != null && fileList.Count > 0)
            {
                // make sure we do not allow overwriting of existing files
                if (!ConfirmOverwriteFiles(fileList, destinationFolder))
                {
                    // overwrite denied
                    return;
                }

                // Only the first file's parent is re-walked, so files taken from other folders
                // leave those folders' nodes as they were.
                string sourceFolder = Directory.GetParent(fileList[0]).FullName;

                FileManager.Move(fileList.ToArray(), destinationFolder);

                LoadSubFolders(sourceFolder);
                LoadSubFolders(destinationFolder);

                OnFolderContentChanged(CreateFolder(destinationFolder));
            }
        }

        public void DeleteFiles(IList<string> fileList, string parentFolder)
        {
            // The folder is re-walked after deleting, then FolderContentChanged is raised for it.
            FileManager.DeleteFiles(fileList.ToArray());

            LoadSubFolders(parentFolder);
            OnFolderContentChanged(CreateFolder(parentFolder));
        }

        // relativePath has to follow the structure     %PROFILEFOLDER%/files/is/the/path/%FILEFOLDER%
        // we are looking for the last file folder name "%FILEFOLDER%"
        public bool IsSpecialFolder(string path)
        {
            // True only when the part after the files folder exactly equals one entry of
            // ProfileFolder.DefaultFolders; a deeper path such as "files\X\sub" yields "X\sub" and
            // does not match.
            string relativeFolder = ExtractRelativeDefaultFolder(path);

            if(!string.IsNullOrEmpty(relativeFolder) && ProfileFolder.DefaultFolders.Contains(relativeFolder))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the part of path after the last "files" segment under the root, or null when the
        /// path does not lie under a files folder of the root.
        /// </summary>
        private string ExtractRelativeDefaultFolder(string path)
        {
            //Add file seperator to a escaped string
            string c = Regex.Escape(Path.DirectorySeparatorChar.ToString());

            //If we are dealing with the root folder of the disk we don't want it in our regex
            string pathSeperatorAfterRoot = String.Empty;
            // A drive root such as "C:\" already ends in a separator, so no second one is added.
            if (!rootDirectory.EndsWith(@":\"))
            {
                pathSeperatorAfterRoot = c;
            }

            // With root "C:\P" this gives ^C:\\P\\(.*)\\files\\(.*)$; the first group is greedy,
            // so for "C:\P\A\files\B\files\C" group 2 is "C". Matching is case-sensitive, so
            // "Files" does not match.
            string regexPattern = "^" + Regex.Escape(rootDirectory) + pathSeperatorAfterRoot + "(.*)" + c + Regex.Escape("files") + c + "(.*)$";
            Regex regex = new Regex(regexPattern);

            //Is the path inside one of our default folders
            if (regex.IsMatch(path))
            {
                Match m = regex.Match(path);
                // The pattern has two groups, so Groups.Count is three including the whole match.
                if (m.Success && m.Groups.Count == 3)
                {
                    return m.Groups[2].Value;
                }
            }
            //Is the path directly the default folder
            else
            {
                // Covers the root being the profile folder itself: "C:\P\files\Msi" fails the
                // first pattern, which needs a segment before "files", and here gives "Msi".
                regexPattern = "^" + Regex.Escape(rootDirectory) + c + Regex.Escape("files") + c + "(.*)$";
                regex = new Regex(regexPattern);

                if (regex.IsMatch(path))
                {
                    Match m = regex.Match(path);
                    if (m.Success && m.Groups.Count == 2)
                    {
                        return m.Groups[1].Value;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Each On method raises its event only when a handler is attached; handlers run
        /// synchronously on the calling thread, so an exception in a handler surfaces in the
        /// operation that raised it.
        /// </summary>
        protected void OnRepositoryCleared()
        {
            if (this.RepositoryCleared != null)
            {
                this.RepositoryCleared(this, EventArgs.Empty);
            }
        }

        protected void OnProfileAdded(ProfileFolder profile)
        {
            if (this.ProfileAdded != null)
            {
                this.ProfileAdded(this, new ProfileEventArgs(profile));
            }
        }

        protected void OnProfileRemoved(ProfileFolder profile)
        {
            if (this.ProfileRemoved != null)
            {
                this.ProfileRemoved(this, new ProfileEventArgs(profile));
            }
        }

        protected void OnProfileRenamed(ProfileFolder profile, string newName, string newPath)
        {
            if (this.ProfileRenamed != null)
            {
                this.ProfileRenamed(this, new ProfileRenamedEventArgs(profile, newName, newPath));
            }
        }

        protected void OnFolderAdded(Folder folder)
        {
            if (this.FolderAdded != null)
            {
                this.FolderAdded(this, new FolderEventArgs(folder));
            }
        }

        protected void OnFolderContentRemoved(Folder folder)
        {
            if (this.FolderContentRemoved != null)
            {
                this.FolderContentRemoved(this, new FolderEventArgs(folder));
            }
        }

        protected void OnFolderContentChanged(Folder folder)
        {
            if (this.FolderContentChanged != null)
            {
                this.FolderContentChanged(this, new FolderEventArgs(folder));
            }
        }

        protected void OnFolderRenamed(Folder folder, string newName)
        {
            if (this.FolderRenamed != null)
            {
                this.FolderRenamed(this, new FolderRenamedEventArgs(folder, newName));
            }
        }

        protected void OnOverwriteFiles(OverwriteFileEventArgs args)
        {
            if (this.OverwriteFiles != null)
            {
                this.OverwriteFiles(this, args);
            }
        }

        /// <summary>
        /// Builds a Folder from the parent path, the last segment, the full path and the
        /// special-folder flag, all derived from the string.
        /// </summary>
        private Folder CreateFolder(string path)
        {
            return new Folder(Directory.GetParent(path).FullName,
                Path.GetFileName(path),
                path,
                IsSpecialFolder(path));
        }

        private void ChangeRoot(string newRootFolder)
        {
            // always assume we will not be passed an existing root from the registry

            string path = SDHelper.PathCombine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), newRootFolder);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            this.rootDirectory = path;
        }

        /// <summary>
        /// Depth-first walk: FolderContentRemoved clears the folder's node, then each child gets
        /// FolderAdded and is walked in turn, so the recursion is as deep as the folder tree.
        /// </summary>
        private void LoadSubFolders(string folderPath)
        {
            IEnumerable<string> subDirectories = Directory.EnumerateDirectories(folderPath);

            OnFolderContentRemoved(CreateFolder(folderPath));

            foreach (string subDirectory in subDirectories)
            {
                OnFolderAdded(CreateFolder(subDirectory));
                LoadSubFolders(subDirectory);
            }
        }

        /// <summary>
        /// Ensures the settings and files folders exist, creates any extra folders given relative
        /// to profile.Path, then writes profile.xml.
        /// </summary>
        private static void Save(ProfileFolder profile, IList<string> additionalFolderStructure)
        {
            string fileName = FileManager.GetValidFileName(profile.Name);

            // +create the folders if they don't exist 
            if (!Directory.Exists(profile.SettingsFolder))
            {
                Directory.CreateDirectory(profile.SettingsFolder);
            }

            // always create the "Files" folder
            if (!Directory.Exists(profile.FilesFolder))
            {
                Directory.CreateDirectory(profile.FilesFolder);
            }

            // only if explictly say so!
            if (additionalFolderStructure != null)
            {
                // Extra folders are combined with profile.Path, not with the files folder.
                foreach (string subFolder in additionalFolderStructure)
                {
                    string defaultFolderPath = SDHelper.PathCombine(profile.Path, subFolder);
                    if (!Directory.Exists(defaultFolderPath))
                    {
                        Directory.CreateDirectory(defaultFolderPath);
                    }
                }
            }

            SaveProfile(profile);
        }

        /// <summary>
        /// Save the complete profile.xml
        /// </summary>
        /// <param name="profile"></param>
        private static void SaveProfile(ProfileFolder profile)
        {
            // Encryption is applied to a deep clone, so the in-memory profile keeps plain user
            // data and its own LastUpdate.
            ProfileFolder clonedProfile = SDHelper.DeepClone(profile);
            ClientConnectionHelper.EncryptUserData(clonedProfile.Connection);

            XmlSerializer xs = new XmlSerializer(typeof(ProfileFolder));
            StreamWriter sw = null;
            DateTime oldDate = clonedProfile.LastUpdate;

            try
            {
                clonedProfile.LastUpdate = DateTime.Now;
                // StreamWriter replaces any existing profile.xml.
                sw = new StreamWriter(clonedProfile.ProfileXmlPath);
                xs.Serialize(sw, clonedProfile);

            }
            catch
            {
                //Change date back to the old date
                clonedProfile.LastUpdate = oldDate;
                // The exception reaches the caller after the finally block closes the writer.
                throw;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Compile the contents of the Files folder to create the FileList structure
        /// </summary>
        /// <param name="profile"></param>
        public static void Compile(ProfileFolder profile)
        {
            // Like SaveProfile, Compile lets exceptions reach the caller, and the writer is
            // still closed.
            XmlSerializer xs = new XmlSerializer(typeof(FileListWrapper));
            StreamWriter sw = null;

            try
            {
                // Same compressor rule as Publish: a compressor only for encrypted default
                // connection settings.
                ProfileCompiler profileCompiler = new ProfileCompiler(profile.Connection.DefaultConnectionSettings.Encrypted ? Compressor.Default : null);

                FileListWrapper fileListWrapper = profileCompiler.Compile(false, profile);

                // The file list is opened only after compiling succeeds, so a compile failure
                // leaves the previous file untouched.
                sw = new StreamWriter(profile.FileListPath);
                xs.Serialize(sw, fileListWrapper);
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }

        private bool ConfirmOverwriteFiles(IList<string> fileList, string destinationFolder)
        {
            // Returns true when nothing clashes; otherwise raises OverwriteFiles and reads Cancel
            // after the handlers have run.
            IList<string> duplicates = FileManager.GetDuplicateFiles(fileList, destinationFolder);

            if (duplicates.Count > 0)
            {
                OverwriteFileEventArgs args = new OverwriteFileEventArgs(duplicates.ToArray());
                OnOverwriteFiles(args);

                // Cancel = TRUE, dont overwrite
                // Cancel = FALSE, overwrite
                // so overwrite = !cancel
                return !args.Cancel;
            }

            // no duplicates, no confirmation is needed to overwrite
            return true;
        }

        public void ExportInstaller(string profilePath, string destinationPath)
        {
            // An unknown path is ignored; the profile is saved first so the installer is built
            // from its current settings.
            if (this.profiles.ContainsKey(profilePath))
            {
                ProfileFolder profile = this.profiles[profilePath];
                Save(profile, null);
                ProfileCompiler profileCompiler = new ProfileCompiler(profile.Connection.DefaultConnectionSettings.Encrypted ? Compressor.Default : null);
                Exporter exporter = new Exporter(profileCompiler);
                exporter.CreateInstaller(destinationPath, this.profiles[profilePath]);
            }
        }

        /// <summary>
        /// Deletes empty reserved folders in profile files
        /// </summary>
        /// <param name="profilePath"></param>
        public void CleanupProfile(string profilePath)
        {
            if (this.profiles.ContainsKey(profilePath))
            {
                ProfileFolder profile = this.profiles[profilePath];
                var filesFolder = new DirectoryInfo(profile.FilesFolder);
                // Only the default folders directly under the files folder are checked, not nested
                // ones.
                foreach (var specialProfileFolderName in ProfileFolder.DefaultFolders)
                {
                    var specialProfileFolder = new DirectoryInfo(SDHelper.PathCombine(profile.FilesFolder, specialProfileFolderName));

                    // Hidden files do not count, so a folder holding only hidden files is deleted
                    // along with them; no event or re-walk follows.
                    if (specialProfileFolder.Exists && IsFolderEmpty(specialProfileFolder))
                    {
                        FileManager.DeleteDirectory(specialProfileFolder.FullName, false);
                    }
                }
            }
        }

        /// <summary>
        /// True when no non-hidden file exists anywhere in the subtree. It returns on the first
        /// visible file in this folder, and once a subfolder reports false the remaining ones are
        /// not visited. For example, a folder with only a hidden file and an empty subfolder gives
        /// true.
        /// </summary>
        private bool IsFolderEmpty(DirectoryInfo directoryInfo)
        {
            bool result = true;
            foreach (var fileInfo in directoryInfo.EnumerateFiles())
            {
                if (!fileInfo.Attributes.HasFlag(FileAttributes.Hidden))
                {
                    result = false;
                    return result;
                }
            }
            
            foreach (var subfolderInfo in directoryInfo.EnumerateDirectories())
            {
                result = result && IsFolderEmpty(subfolderInfo);
            }

            return result;
        }
    }
}
