/*
 * Describes a profile folder on disk. Its root holds profile.xml, a files subfolder, and a
 * settings subfolder containing filelist.xml, prerequisite.xml and sign.xml, and each path is
 * worked out from RootPath on every read. The class also carries the client connection, export
 * bookkeeping and the profile type, and is XML-serializable. IsValid and IsProfileXml test the
 * disk and are not serialized. Two shared static lists name the default folder paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;

namespace BRINENOR.Updater.CommonLibrary.Profile
{
    [Serializable]
    public class ProfileFolder : ITransferParam
    {
        #region Constants
        public const string FilesFolderName = "files";
        public const string SettingsFolderName = "settings";
        public const string ProfileXmlFile = "profile.xml";
        public const string FileListName = "filelist.xml";
        public const string PrerequisiteXmlName = "prerequisite.xml";
        public const string SignatureFileName = "sign.xml";
        public const string DefaultFolderName = "New folder";
        public const string DefaultProfileName = "New profile";
        public const string RegistryEntriesFolderName = "Registry entries";
        public const string PrerequisiteFolderName = "Prerequisite";
        #endregion

        #region Fields
        private ProfileConfiguration.ProfileType profileFolderType;
        private string rootPath;

        /// <summary>
        /// This list holds both the parent folders (Word, Excel, Office, Drives) and their
        /// children. Paths use backslash separators.
        /// </summary>
        private static IList<string> defaultFolders = new List<string>
        {
            "Word",
            @"Word\Startup",
            "Excel",
            @"Excel\Startup",
            "ApplicationData",
            "LocalApplicationData",
            "Office",
            @"Office\UserTemplates",
            @"Office\WorkgroupTemplates",
            "Drives",
            @"Drives\C",
            @"Drives\D",
            @"Drives\E",
            @"Drives\F",
            @"Drives\G",
            @"Drives\H",
            @"Drives\I",
            @"Drives\J",
            @"Drives\K",
            @"Drives\L",
            @"Drives\M",
            @"Drives\N",
            @"Drives\O",
            @"Drives\P",
            @"Drives\Q",
            @"Drives\R",
            @"Drives\S",
            @"Drives\T",
            @"Drives\U",
            @"Drives\V",
            @"Drives\X",
            @"Drives\Y",
            @"Drives\Z",
            "MyPictures",
            "MyDocuments",
            "UserProfile",
            "ProgramData",
            "ValroTorContent",
            "ProgramFilesX86",
            "ProgramFiles",
            RegistryEntriesFolderName,
            PrerequisiteFolderName
        };

        /// <summary>
        /// This list is the same as DefaultFolders except that the four parent entries Word, Excel,
        /// Office and Drives are left out.
        /// </summary>
        private static IList<string> defaultFinalFolders = new List<string>
        {
            @"Word\Startup",
            @"Excel\Startup",
            "ApplicationData",
            "LocalApplicationData",
            @"Office\UserTemplates",
            @"Office\WorkgroupTemplates",
            @"Drives\C",
            @"Drives\D",
            @"Drives\E",
            @"Drives\F",
            @"Drives\G",
            @"Drives\H",
            @"Drives\I",
            @"Drives\J",
            @"Drives\K",
            @"Drives\L",
            @"Drives\M",
            @"Drives\N",
            @"Drives\O",
            @"Drives\P",
            @"Drives\Q",
            @"Drives\R",
            @"Drives\S",
            @"Drives\T",
            @"Drives\U",
            @"Drives\V",
            @"Drives\X",
            @"Drives\Y",
            @"Drives\Z",
            "MyPictures",
            "MyDocuments",
            "UserProfile",
            "ProgramData",
            "ValroTorContent",
            "ProgramFilesX86",
            "ProgramFiles",
            RegistryEntriesFolderName,
            PrerequisiteFolderName
        };
        #endregion
        #region Constructors
        /// <summary>
        /// Only the connection is set here. Until RootPath is assigned, FilesFolder and the other
        /// path properties throw ArgumentNullException from Path.Combine.
        /// </summary>
        public ProfileFolder()
        {
            Connection = new ClientConnection();
        }
        public ProfileFolder(string name)
            : this()
        {
            Name = name;
            Connection = new ClientConnection();
        }

        /// <summary>
        /// Copies Name, RootPath and the default connection settings into a new single-entry
        /// ClientConnection. Source is parsed again from UriString, so an invalid URI throws. The
        /// last-update and export fields, the profile type and PartialProfileSelectedPath are not
        /// copied.
        /// </summary>
        public ProfileFolder(ProfileFolder profile)
        {
            Name = profile.Name;
            rootPath = profile.RootPath;

            ConnectionSettings settings = new ConnectionSettings()
                                              {
                                                  KeepConnectionAlive = profile.Connection.DefaultConnectionSettings.KeepConnectionAlive,
                                                  Password = profile.Connection.DefaultConnectionSettings.Password,
                                                  Source = new Uri(profile.Connection.DefaultConnectionSettings.UriString),
                                                  Timeout = profile.Connection.DefaultConnectionSettings.Timeout,
                                                  UsePassiveConnection = profile.Connection.DefaultConnectionSettings.UsePassiveConnection,
                                                  UserName = profile.Connection.DefaultConnectionSettings.UserName,
                                                  Encrypted = profile.Connection.DefaultConnectionSettings.Encrypted,
                                                  Proxy = new ProxySettings(profile.Connection.DefaultConnectionSettings.Proxy)
                                              };
            Connection = new ClientConnection(new List<ConnectionSettings> { settings });
        }
        #endregion
        #region Properties
        /// <summary>
        /// Both static properties return the same shared list instance on every call, so a change
        /// made through one caller is seen by all.
        /// </summary>
        public static IList<string> DefaultFolders
        {
            get { return defaultFolders; }
        }

        public static IList<string> DefaultFinalFolders
        {
            get { return defaultFinalFolders; }
        }

        public string Name { get; set; }

        public string RootPath
        {
            get { return rootPath; }
            set { rootPath = value; }
        }

        /// <summary>
        /// With RootPath C:\Profiles\P this gives C:\Profiles\P\files, and FileListPath gives
        /// C:\Profiles\P\settings\filelist.xml.
        /// </summary>
        public string FilesFolder
        {
            get
            {
                return System.IO.Path.Combine(rootPath, FilesFolderName);
            }
        }

        public string SettingsFolder
        {
            get
            {
                return System.IO.Path.Combine(rootPath, SettingsFolderName);
            }
        }

        /// <summary>
        /// ProfileXmlPath is virtual, so a derived type can place profile.xml somewhere other than
        /// the root.
        /// </summary>
        public virtual string ProfileXmlPath
        {
            get
            {
                return System.IO.Path.Combine(rootPath, ProfileXmlFile);
            }
        }

        public string FileListPath
        {
            get
            {
                return System.IO.Path.Combine(SettingsFolder, FileListName);
            }
        }

        public string PrerequisiteXmlPath
        {
            get
            {
                return System.IO.Path.Combine(SettingsFolder,PrerequisiteXmlName);
            }
        }  
        
        public string SignaturePath
        {
            get
            {
                return System.IO.Path.Combine(SettingsFolder, SignatureFileName);
            }
        }

        /// <summary>
        /// Returns the files folder, not the root. Because this property is named Path, the getters
        /// above have to spell out System.IO.Path.
        /// </summary>
        public string Path
        {
            get { return FilesFolder; }
        }

        public ClientConnection Connection { get; set; }

        public DateTime LastUpdate { get; set; }
        public string LastExportFolder { get; set; }
        public DateTime LastExportDate { get; set; }

        /// <summary>
        /// IsValid only checks that the files folder exists. It does not look for profile.xml or
        /// the settings folder.
        /// </summary>
        [XmlIgnore]
        public bool IsValid
        {
            get { return Directory.Exists(FilesFolder); }
        }
        [XmlIgnore]
        public bool IsProfileXml
        {
            get { return File.Exists(ProfileXmlPath); }
        }

        /// <summary>
        /// The getter stores UnPublished in place of None or Published, so reads, including XML
        /// serialization, never return those two values. Setting Published reads back as
        /// UnPublished.
        /// </summary>
        [XmlAttribute]
        public ProfileConfiguration.ProfileType ProfileFolderType
        {
            get
            {
                if (profileFolderType == ProfileConfiguration.ProfileType.None || profileFolderType == ProfileConfiguration.ProfileType.Published)
                    profileFolderType = ProfileConfiguration.ProfileType.UnPublished;

                return this.profileFolderType;
            }
            set 
            {
                this.profileFolderType = value;
            }
        }
        [XmlAttribute]
        public string PartialProfileSelectedPath { get; set; }
        #endregion
    }
}
