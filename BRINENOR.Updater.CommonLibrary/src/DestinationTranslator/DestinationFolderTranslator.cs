using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRINENOR.Updater.CommonLibrary.DestinationTranslator;
using BRINENOR.Updater.CommonLibrary.Profile;
using Microsoft.Win32;

namespace BRINENOR.Updater.CommonLibrary.DestinationTranslator
{
    /// <summary>
    /// Tells whether a file-list path installs into the current user's folders.
    /// </summary>
    public interface IUserHiveCheck
    {
        bool PathIsUserHivePath(string sourceRawPath);
    }

    /// <summary>
    /// One local folder a file-list path maps to; ErrorMessage tells why Path is empty.
    /// </summary>
    public class DestinationPathMatch
    {
        public string Path { get; set; }
        public string ErrorMessage { get; set; }
    }
}

namespace BRINENOR.Updater.CommonLibrary
{
    /// <summary>
    /// Maps the first folder of a file-list path (one of ProfileFolder.DefaultFinalFolders, such as
    /// "Word\Startup" or "Drives\D") to the local folder it installs into. The rest of the path is
    /// the file's DestinationRawPath below that folder.
    /// </summary>
    public class DestinationFolderTranslator : IUserHiveCheck
    {
        private const string WorkgroupTemplatesKey = "HKEY_CURRENT_USER\\Software\\Microsoft\\Office\\16.0\\Common\\General";

        private static readonly DestinationFolderTranslator instance = new DestinationFolderTranslator();

        private static readonly string[] userHiveFolders =
        {
            @"Word\Startup", @"Excel\Startup", "ApplicationData", "LocalApplicationData", @"Office\UserTemplates",
            @"Office\WorkgroupTemplates", "MyPictures", "MyDocuments", "UserProfile"
        };

        private DestinationFolderTranslator() { }

        public static DestinationFolderTranslator Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The ValroTor content root (redirected through the registry, by default under the common
        /// application data folder), without a trailing separator.
        /// </summary>
        public string ValroTorContentFolder
        {
            get { return new GalranoPathProvider().ValroTorFolder.TrimEnd('\\', '/'); }
        }

        public string GetProgramDataFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        }

        /// <summary>
        /// The local folders the path's default folder maps to; empty when it starts with none.
        /// </summary>
        public List<DestinationPathMatch> TranslateBasePathToDestinationPath(string sourceRawPath)
        {
            var result = new List<DestinationPathMatch>();
            string folder = FindDefaultFolder(sourceRawPath);
            if (folder != null)
            {
                string path = GetFolder(folder);
                result.Add(new DestinationPathMatch
                {
                    Path = path,
                    ErrorMessage = string.IsNullOrEmpty(path) ? string.Format("The folder {0} is not set on this machine.", folder) : null
                });
            }
            return result;
        }

        /// <summary>
        /// A file that maps to a local folder must be installed; any other is optional.
        /// </summary>
        public UpdateOption GetUpdateOption(string sourceRawPath)
        {
            return FindDefaultFolder(sourceRawPath) != null ? UpdateOption.Required : UpdateOption.None;
        }

        bool IUserHiveCheck.PathIsUserHivePath(string sourceRawPath)
        {
            return userHiveFolders.Contains(FindDefaultFolder(sourceRawPath));
        }

        private static string FindDefaultFolder(string sourceRawPath)
        {
            if (string.IsNullOrEmpty(sourceRawPath))
                return null;
            return ProfileFolder.DefaultFinalFolders.FirstOrDefault(folder =>
                folder != ProfileFolder.RegistryEntriesFolderName && folder != ProfileFolder.PrerequisiteFolderName &&
                sourceRawPath.StartsWith(folder + "\\", StringComparison.InvariantCultureIgnoreCase));
        }

        private string GetFolder(string defaultFolder)
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            switch (defaultFolder)
            {
                case @"Word\Startup": return Path.Combine(appData, "Microsoft", "Word", "STARTUP");
                case @"Excel\Startup": return Path.Combine(appData, "Microsoft", "Excel", "XLSTART");
                case @"Office\UserTemplates": return Path.Combine(appData, "Microsoft", "Templates");
                case @"Office\WorkgroupTemplates": return Registry.GetValue(WorkgroupTemplatesKey, "SharedTemplates", null) as string;
                case "ApplicationData": return appData;
                case "LocalApplicationData": return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                case "MyPictures": return Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                case "MyDocuments": return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                case "UserProfile": return Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                case "ProgramData": return GetProgramDataFolder();
                case "ValroTorContent": return ValroTorContentFolder;
                case "ProgramFilesX86": return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                case "ProgramFiles": return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                default: return defaultFolder.Substring("Drives\\".Length) + ":\\";
            }
        }
    }
}
