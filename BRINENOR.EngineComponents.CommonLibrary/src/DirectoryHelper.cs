using System;
using System.IO;
using BRINENOR.EngineComponents.CommonLibrary.Enums;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using NLog;
using Environment=System.Environment;

namespace BRINENOR.EngineComponents.CommonLibrary
{
    /// <summary>
    /// This is a library to help with directory and file path manipulation
    /// </summary>
    public static class DirectoryHelper
    {
        /// <summary>
        /// Failures are written through SharedLogger by the LogExceptionTrace extension, not
        /// through this NLog logger.
        /// </summary>
        static Logger logger = LogManager.GetCurrentClassLogger();  

        /// <summary>
        /// The name is appended without a separator, so it should start with a backslash, for
        /// example @"\AddIns\Logs".
        /// </summary>
        public static string GetDirectory(string directoryName)
        {            
            // Resolving the base folder also creates the ValroTor folder when it is missing.
            string specialDirectory = UseRoamingUsers ? Repository.RoamingAppData.ValroTorPath() : Repository.LocalAppData.ValroTorPath();    
            return specialDirectory + directoryName;
        }

        /// <summary>
        /// The setting is read from HKEY_LOCAL_MACHINE on every access. A missing or unreadable
        /// value gives -1, which means local app data is used.
        /// </summary>
        public static bool UseRoamingUsers
        {
            get
            {

                int userRoamingFlag = RegistryManager.GetIntValue(Microsoft.Win32.Registry.LocalMachine,Constants.AddinConfigurationKey, Constants.UseRoamingUsers);
                return userRoamingFlag == 1;
            
            }
        }

        /// <summary>
        /// Gets the application folder path for the specified <see cref="Repository"/>
        /// </summary>
        /// <param name="repository">Repository for which to get the path</param>
        /// <returns>The path to the application folder</returns>
        public static string ValroTorPath(this Repository repository)
        {
            // Only the folder-based repositories get a path. Registry hives and unknown values
            // yield an empty string.
            switch (repository)
            {
                case Repository.CurrentUser:
                    return string.Empty;
                case Repository.LocalAppData:
                    return VerifyPath(LocalApplicationDataPath, null, true);
                case Repository.RoamingAppData:
                    return VerifyPath(RoamingApplicationDataPath, null, true);
                case Repository.LocalMachine:
                    return string.Empty;
                case Repository.ProgramData:
                    return VerifyPath(ProgramDataPath, null, true);
                default:
                    return string.Empty;
            }
        }

        public static string LocalApplicationDataPath { get { return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData); } }
        public static string RoamingApplicationDataPath { get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); } }                                              

        public static string ProgramDataPath { get { return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData); } }        

        /// <summary>
        /// Verifies and returns the application folder path below the given path.
        /// </summary>
        /// <param name="pathToVerify">Base path to verify</param>
        /// <param name="engineFolder">Relative path appended to the application folder</param>
        /// <param name="createPath">Flag to create the path if doesn't exist</param>
        /// <returns></returns>
        public static string VerifyPath(string pathToVerify, string engineFolder = null, bool createPath = false)
        {
            // An empty base path returns an empty string without touching the file system.
            if (!string.IsNullOrEmpty(pathToVerify))
            {
                string rootFolder = pathToVerify + @"\ValroTor";

                if (!string.IsNullOrEmpty(engineFolder))
                {
                    // This is appended without a separator, so engineFolder should begin with a
                    // backslash.
                    rootFolder += engineFolder;
                }

                if (createPath)
                {
                    //Check if the application folder does not exist. If not, create it.
                    if (!Directory.Exists(rootFolder))
                    {
                        try
                        {
                            Directory.CreateDirectory(rootFolder);
                        }
                        catch (Exception ex)
                        {
                            logger.LogExceptionTrace(ex, string.Format("Directory {0} could not be created", rootFolder));
                        }
                    }
                }

                // Returns an empty string when the folder is still missing, for example after a
                // failed create. Callers must treat empty as "not available".
                return Directory.Exists(rootFolder) ? rootFolder : string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Failure to create is only logged, so the returned path may not exist yet.
        /// </summary>
        public static string CreateDirectory(string directoryName)
        {            
            string path = GetDirectory(directoryName);
            if (!Directory.Exists(path))
            {
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch (Exception ex)
                {
                    logger.LogExceptionTrace(ex, "Creating directory: " + path);
                }
            }
            return path;
        }
    }
}
