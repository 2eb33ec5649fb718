/*
 * Holds the updater's runtime settings: the transfer options required by ITransferParam, the
 * client connection, and static properties that build the per-machine, per-user and roaming folder
 * and file paths used across the library. Instances exist only through the two Load methods, which
 * attach a ClientConnection and log, then rewrap, any failure. The folder properties create their
 * directory on each access when it is missing and return an empty string when creation fails, so
 * callers must handle an empty path. Every per-machine path starts from
 * SDUPCommonApplicationDataFolder, whose root comes from GalranoPathProvider.
 */
using System;
using System.IO;
using BRINENOR.Updater.CommonLibrary.DestinationTranslator;
using BRINENOR.Updater.CommonLibrary.Profile;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using BRINENOR.Updater.CommonLibrary.FileTransferObjects;
using Microsoft.Win32;
using BRINENOR.Updater.CommonLibrary.Util;
using System.Configuration;
using System.Reflection;
using BRINENOR.Updater.CommonLibrary.Logging;
namespace BRINENOR.Updater.CommonLibrary
{
    public class ApplicationSettings : ITransferParam
    {
        #region [ Constants ]
        private const int DefaultRequiredSpeed = 56;
        private const string DefaultFileListPath = @"settings\filelist.xml";
        private const string DefaultSettingsFolder = "settings";
        private const string DefaultSignaturePath = @"settings\sign.sdsf";
        private const string DefaultPrerequisiteFilePath = @"settings\prerequisite.xml";
        #endregion

        #region [ Private fields ]
        /// <summary>
        /// Process-wide flag set after the first successful permission step in
        /// SDUPCommonApplicationDataFolder, so the directory access check runs at most once per
        /// process rather than on every path lookup.
        /// </summary>
        private static bool _isAccessSetForSDUP = false;
        #endregion

        #region [ Constructors ]
        /// <summary>
        /// Private so that instances are made only by Load; both flags start false and
        /// ClientConnection stays null until Load assigns it.
        /// </summary>
        private ApplicationSettings()
        {
            this.ApplySourceToFiles = false;
            this.UseDynamicFileList = false;
        }
        #endregion

        #region [ Properties ]
        /// <summary>
        /// Returns the same registry key path that GalranoPathProvider queries for its redirect
        /// values.
        /// </summary>
        public string ApplicationRegistryKey
        {
            get { return "HKEY_LOCAL_MACHINE\\SOFTWARE\\ValroTor\\SDUP"; }
        }


        #region Source Folder Information
        public static string InstalledFilesXmlFullPath
        {
            get { return SDHelper.PathCombine(CommonSettingsFolder, "InstalledFiles.xml"); }
        }
        #endregion

        #region Source Folder Information
        /// <summary>
        /// Returns exactly InstalledFilesXmlFullPath, so the all-users list and the common
        /// installed-files list are one file; CurrentUserInstalledFilesPath is the per-user
        /// counterpart under UserSettingsFolder.
        /// </summary>
        public static string AllUsersInstalledFilesPath
        {
            get { return InstalledFilesXmlFullPath; }
        }

        public static string CurrentUserInstalledFilesPath
        {
            get { return SDHelper.PathCombine(UserSettingsFolder, "InstalledFiles.xml"); }
        }

        public string CachedFilesXmlFullPath
        {
            get { return SDHelper.PathCombine(CommonSettingsFolder, "CachedFiles.xml"); }
        }

        public string DeletedFilesXmlFullPath
        {
            get { return SDHelper.PathCombine(CommonSettingsFolder, "DeletedFiles.xml"); }
        }

        /// <summary>
        /// The settings subfolder of SDUPCommonApplicationDataFolder, created on demand.
        /// Directory.Exists runs on every access, and a failed CreateDirectory turns the result
        /// into an empty string instead of throwing; UserSettingsFolder, AppDataSettingsFolder,
        /// CacheFolder and the per-user and roaming roots below repeat this pattern.
        /// </summary>
        public static string CommonSettingsFolder
        {
            get
            {
                string folder = SDHelper.PathCombine(SDUPCommonApplicationDataFolder, DefaultSettingsFolder);
                if (!Directory.Exists(folder))
                {
                    try
                    {
                        Directory.CreateDirectory(folder);
                    }
                    catch (Exception ex)
                    {
                        folder = string.Empty;
                    }

                }
                return folder;
            }
        }

        /// <summary>
        /// Per-user counterpart of CommonSettingsFolder, rooted at SDUPUserApplicationDataFolder in
        /// local, non-roaming application data.
        /// </summary>
        public static string UserSettingsFolder
        {
            get
            {
                string folder = SDHelper.PathCombine(SDUPUserApplicationDataFolder, DefaultSettingsFolder);
                if (!Directory.Exists(folder))
                {
                    try
                    {
                        Directory.CreateDirectory(folder);
                    }
                    catch (Exception ex)
                    {
                        folder = string.Empty;
                    }

                }
                return folder;
            }
        }

        /// <summary>
        /// Settings folder under the roaming root returned by SDUPApplicationDataFolder.
        /// </summary>
        public static string AppDataSettingsFolder
        {
            get
            {
                string folder = SDHelper.PathCombine(SDUPApplicationDataFolder, DefaultSettingsFolder);
                if (!Directory.Exists(folder))
                {
                    try
                    {
                        Directory.CreateDirectory(folder);
                    }
                    catch (Exception ex)
                    {
                        folder = string.Empty;
                    }

                }
                return folder;
            }
        }

        /// <summary>
        /// Directory of the assembly that contains this class, not of the process entry point, so
        /// it differs from the host's folder when the library is loaded from elsewhere.
        /// </summary>
        public static string ExecutingFolder
        {
            get
            {
                return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            }
        }


        /// <summary>
        /// Cache folder beside the settings folder under the per-machine root, with the same
        /// create-or-empty rule.
        /// </summary>
        public static string CacheFolder
        {
            get
            {
                string folder = SDHelper.PathCombine(SDUPCommonApplicationDataFolder, "Cache");
                if (!Directory.Exists(folder))
                {
                    try
                    {
                        Directory.CreateDirectory(folder);
                    }
                    catch (Exception ex)
                    {
                        folder = string.Empty;
                    }
                }

                return folder;
            }
        }

        /// <summary>
        /// Per-machine root for shared files, whose base path GalranoPathProvider caches
        /// statically. If the directory cannot be created, the method returns an empty string at
        /// once and skips the permission step. Otherwise, on the first call in the process it calls
        /// PermissionHelper.AddEveryoneToDirectory when HasDirectoryEveryoneAccess reports false,
        /// then sets _isAccessSetForSDUP so later calls return straight away. If a helper throws,
        /// the flag stays false and the exception reaches the caller.
        /// </summary>
        public static string SDUPCommonApplicationDataFolder
        {
            get
            {
                string folder = new GalranoPathProvider().SDUPFolder;
                if (!Directory.Exists(folder))
                {
                    try
                    {
                        Directory.CreateDirectory(folder);
                    }
                    catch
                    {
                        return string.Empty;
                    }
                }

                if (_isAccessSetForSDUP)
                {
                    return folder;
                }

                //8/24/2012
                //Adding 'everyone' group control permission for SDUP folder
                //This is to allow all users SDUP users creates folders when copying to Administrator folder
                if (!PermissionHelper.HasDirectoryEveryoneAccess(folder))
                {
                    PermissionHelper.AddEveryoneToDirectory(folder);
                }

                _isAccessSetForSDUP = true;
                return folder;
            }
        }

        /// <summary>
        /// Per-user root under LocalApplicationData with two fixed subfolder names; unlike the
        /// per-machine root it uses no registry redirect and no permission step.
        /// </summary>
        public static string SDUPUserApplicationDataFolder
        {
            get
            {
                string folder = SDHelper.PathCombine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "ValroTor", "SDUP");
                if (!Directory.Exists(folder))
                {
                    try
                    {
                        Directory.CreateDirectory(folder);
                    }
                    catch (Exception ex)
                    {
                        folder = string.Empty;
                    }

                }
                return folder;
            }
        }

        public static string SDUPApplicationDataFolder
        {
            get
            {
                string folder = SDHelper.PathCombine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "ValroTor", "SDUP");
                if (!Directory.Exists(folder))
                {
                    try
                    {
                        Directory.CreateDirectory(folder);
                    }
                    catch (Exception ex)
                    {
                        folder = string.Empty;
                    }

                }
                return folder;
            }
        }

        #region [ Administrator Version]

        /// <summary>
        /// Administrator subfolder one level below the roaming root; as an instance property it
        /// needs an object from Load.
        /// </summary>
        public string SDUPApplicationDataAdministratorFolder
        {
            get
            {
                string folder = SDHelper.PathCombine(
                     Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                     "ValroTor", "SDUP", "Administrator");
                if (!Directory.Exists(folder))
                {
                    try
                    {
                        Directory.CreateDirectory(folder);
                    }
                    catch (Exception ex)
                    {
                        folder = string.Empty;
                    }

                }
                return folder;
            }
        }

        /// <summary>
        /// Profiles file inside the Administrator folder; when that folder cannot be created, its
        /// base is an empty string.
        /// </summary>
        public string AdministratorUpdaterProfilesXMLfile
        {
            get { return SDHelper.PathCombine(this.SDUPApplicationDataAdministratorFolder, "UpdaterProfiles.xml"); }
        }

        #endregion

        #region Default Source File Path

        /// <summary>
        /// The three source paths are fixed relative paths inside a settings subfolder, returned
        /// unchanged from the constants; they carry no root, so the caller must combine them with a
        /// source location.
        /// </summary>
        public static string SourcePrerequisiteFilePath
        {
            get
            {
                return DefaultPrerequisiteFilePath;
            }
        }

        public static string SourceFilelistName
        {
            get
            {
                return DefaultFileListPath;
            }
        }

        public static string SourceSignaturePath
        {
            get
            {
                return DefaultSignaturePath;
            }
        }

        #endregion

        #region File Transfer Specific Setting

        /// <summary>
        /// Always the constant DefaultRequiredSpeed, 56; no registry or connection value overrides
        /// it.
        /// </summary>
        public int RequiredDownloadSpeed
        {
            get { return DefaultRequiredSpeed; }
        }

        #endregion
        #endregion
        #endregion

        #region ITransferParam Members

        /// <summary>
        /// Set only by Load; the parameterless overload takes it from ClientConnectionProvider, the
        /// other stores the caller's object.
        /// </summary>
        public BRINENOR.Updater.CommonLibrary.Profile.Connection.ClientConnection ClientConnection
        {
            get;
            set;
        }

        public bool ApplySourceToFiles { get; set; }

        public bool UseDynamicFileList { get; set; }

        public bool SigningRequired { get; set; }


        public bool SkipPreflight { get; set; }
        public bool NoMerge { get; set; }
        #endregion

        /// <summary>
        /// Gives an instance of ApplicationSettings, retrieving valid settings for connection
        /// </summary>
        /// <returns>ApplicationSettings</returns>
        public static ApplicationSettings Load()
        {
            // The null check throws inside the try, so a missing connection also passes through
            // the catch: it is logged, and the caller gets the generic load failure with the
            // null-connection message as its inner exception. A failure inside the provider is
            // handled the same way.
            ApplicationSettings value = new ApplicationSettings();
            try
            {
                ClientConnectionProvider provider = new ClientConnectionProvider();
                ClientConnection connection = provider.GetConnection();

                if (connection == null)
                {
                    throw new Exception("No valid conneciton was found. The application ValroTor FileUpdater is not properly installed. Please reinstall.");
                }

                value.ClientConnection = connection;

            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
                throw new Exception("Unable to load configuration values. See logs for details.", ex);
            }

            return value;
        }

        /// <summary>
        /// Sets KeepConnectionAlive on every ConnectionSettings of the caller's own object before
        /// storing it, so anyone else holding that connection sees the change. A null argument or a
        /// null Connections list fails inside the try and is logged and rewrapped like the other
        /// overload.
        /// </summary>
        public static ApplicationSettings Load(ClientConnection clientConnection)
        {
            ApplicationSettings value = new ApplicationSettings();
            try
            {
                foreach (ConnectionSettings settings in clientConnection.Connections)
                {
                    //keep connection alive
                    settings.KeepConnectionAlive = true;
                }

                value.ClientConnection = clientConnection;
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
                throw new Exception("Unable to load configuration values. See logs for details.", ex);
            }
            return value;
        }
    }
}
