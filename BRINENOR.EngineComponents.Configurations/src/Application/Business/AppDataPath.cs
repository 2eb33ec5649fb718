/*
 * Finds where engine content lives for a ShopperType. Repository paths and API entries are read
 * from the current-user or local-machine registry through RegistryManager, under keys from the
 * ValroTorKey and ValroTorLocalMachineKey extensions. EngineContentPath then maps each Repository
 * choice to one folder. It returns that folder only if it exists on disk and an empty string
 * otherwise, so callers test the result with string.IsNullOrEmpty rather than for null.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using Microsoft.Win32;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.CommonLibrary.Enums;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using LogLevel = NLog.LogLevel;

namespace BRINENOR.EngineComponents.Configurations.Application.Business
{
    public static class AppDataPath
    {
        static Logger logger = LogManager.GetCurrentClassLogger();

        private enum OSSystem
        {
            XP,
            Vista,
            Windows7,
            NotSupported
        }

        /// <summary>
        /// Classifies Windows NT by version. 5.0 gives NotSupported, and 5.1 or 5.2 give XP. 6.0
        /// gives Vista, and any other 6.x, such as 6.1 or 6.3, gives Windows7. Major 10, any other
        /// major version and any non-NT platform all give NotSupported.
        /// </summary>
        private static OSSystem OperationalSystem
        {
            get
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    switch (Environment.OSVersion.Version.Major)
                    {
                        case 5:
                            if (Environment.OSVersion.Version.Minor == 0)
                                return OSSystem.NotSupported;
                            return OSSystem.XP;
                        case 6:
                            if (Environment.OSVersion.Version.Minor == 0)
                                return OSSystem.Vista;
                            return OSSystem.Windows7;
                        default:
                            return OSSystem.NotSupported;
                    }
                }
                return OSSystem.NotSupported;
            }
        }

        /// <summary>
        /// Returns the folder that holds the assembly containing this class, not necessarily the
        /// folder of the host process.
        /// </summary>
        public static string InstalationPath
        {
            get
            {
                // CodeBase is URI text rather than a plain file path, so it is turned into a local
                // path before the directory name is taken.
                return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            }
        }

        /// <summary>
        /// Reads the single "Repository" value under the shopper type's current-user key, and
        /// returns whatever RegistryManager yields for it.
        /// </summary>
        public static string CurrentUserPath(this ShopperType shopperType)
        {
            return RegistryManager.GetRegistryKey(Registry.CurrentUser, shopperType.ValroTorKey(), "Repository");
        }

        /// <summary>
        /// Builds a RepositoryItemApi from the Value of each "API" entry and keeps only those whose
        /// IsValid is true. If there are no entries or none are valid, the result is an empty list,
        /// not null.
        /// </summary>
        public static System.Collections.Generic.List<RepositoryItemApi> CurrentUserApi(this ShopperType shopperType)
        {
            var result = new System.Collections.Generic.List<RepositoryItemApi>();
            foreach(var item in RegistryManager.RepositoryApiKeys(Registry.CurrentUser, shopperType.ValroTorKey(), "API"))
            {
                RepositoryItemApi apiItem = new RepositoryItemApi(item.Value);
                if (apiItem.IsValid)
                    result.Add(apiItem);
            }
            return result;
        }

        /// <summary>
        /// Same filtering as CurrentUserApi, but it reads the local-machine hive through the
        /// ValroTorLocalMachineKey key.
        /// </summary>
        public static System.Collections.Generic.List<RepositoryItemApi> LocalMachineApi(this ShopperType shopperType)
        {
            var result = new System.Collections.Generic.List<RepositoryItemApi>();
            foreach(var item in RegistryManager.RepositoryApiKeys(Registry.LocalMachine, shopperType.ValroTorLocalMachineKey(), "API"))
            {
                RepositoryItemApi apiItem = new RepositoryItemApi(item.Value);
                if (apiItem.IsValid)
                    result.Add(apiItem);
            }
            return result;
        }

        /// <summary>
        /// Returns every "Repository" value with duplicates dropped case-insensitively. For
        /// example, "C:\Repo" and "c:\repo" collapse to whichever comes first.
        /// </summary>
        public static string[] CurrentUserPaths(this ShopperType shopperType)
        {
            return RegistryManager.RepositoryValues(Registry.CurrentUser, shopperType.ValroTorKey(), "Repository").Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
        }

        public static string LocalMachinePath(this ShopperType shopperType)
        {
            return RegistryManager.GetRegistryKey(Registry.LocalMachine, shopperType.ValroTorKey(), "Repository");
        }

        /// <summary>
        /// Same as CurrentUserPaths, but for the local-machine hive.
        /// </summary>
        public static string[] LocalMachinePaths(this ShopperType shopperType)
        {
            return RegistryManager.RepositoryValues(Registry.LocalMachine, shopperType.ValroTorKey(), "Repository").Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
        }

        /// <summary>
        /// customPath is used only by PriorityFolder, where it is appended, and by Custom, where it
        /// is the whole path. All other cases ignore it.
        /// </summary>
        public static string EngineContentPath(this Repository repository, ShopperType shopperType, string customPath = null)
        {
            switch (repository)
            {
                case Repository.CurrentUser:
                    // The registry is read twice here, once for the existence test and once for
                    // the returned value.
                    return Directory.Exists(CurrentUserPath(shopperType)) ? CurrentUserPath(shopperType) : string.Empty;
                case Repository.LocalAppData:
                    return DirectoryHelper.VerifyPath(DirectoryHelper.LocalApplicationDataPath, shopperType.Engine(), false);
                case Repository.RoamingAppData:
                    return DirectoryHelper.VerifyPath(DirectoryHelper.RoamingApplicationDataPath, shopperType.Engine(), false);                
                case Repository.LocalMachine:
                    return Directory.Exists(LocalMachinePath(shopperType)) ? LocalMachinePath(shopperType) : string.Empty;
                case Repository.PriorityFolder:
                    var priorityPath = PriorityManager.GetFolderManager().FindHighestFolder(shopperType);
                    if(string.IsNullOrEmpty(priorityPath)) return string.Empty;
                    // For example, a highest folder of "D:\Content" and customPath "Slides" give
                    // "D:\Content\Slides". With no customPath, the highest folder itself is
                    // tested.
                    string fullPriorityPath = !string.IsNullOrEmpty(customPath) ? priorityPath + @"\" + customPath : priorityPath;
                    return Directory.Exists(fullPriorityPath) ? fullPriorityPath : string.Empty;
                case Repository.Custom:
                    // Custom needs a non-empty customPath that exists on disk; otherwise the
                    // result is empty.
                    return !string.IsNullOrEmpty(customPath) ? Directory.Exists(customPath) ? customPath : string.Empty : string.Empty;
                default:
                    return string.Empty;
            }
        }
    }
}
