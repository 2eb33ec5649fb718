/*
 * Resolves where a named configuration file or engine folder lives by probing an ordered list of
 * sources and returning the first one that yields a result; each source is either a registry key
 * or a folder path. FindHighest and FindHighestFolder walk that list in insertion order. For each
 * entry they call FindPriority or FindFolderPriority, which return null on a miss so the walk
 * moves on. Two shared static instances are built lazily. The folder-mapping list is filled first,
 * because the main list's mapped entries are created from the folders it resolves. Both lists are
 * rebuilt together whenever either one is still null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using BRINENOR.EngineComponents.CommonLibrary;
using BRINENOR.EngineComponents.Configurations.Extensions;

namespace BRINENOR.EngineComponents.Configurations.Application.Business
{
    public class PriorityManager
    {
        /// <summary>
        /// Probe order: earlier entries win; null entries may be added and are skipped during
        /// lookups.
        /// </summary>
        List<Priority> priorityList;

        /// <summary>
        /// Shared lists built by Init and InitFolderMapping: the first resolves configuration
        /// files, and the second resolves the engine folders that become mapped entries of the
        /// first.
        /// </summary>
        static PriorityManager manager;
        static PriorityManager folderMappingManager;

        public PriorityManager()
        {
            priorityList = new List<Priority>();
        }

        public void AddPriority(Priority priority)
        {
            priorityList.Add(priority);
        }

        public void Clear()
        {
            priorityList.Clear();
        }

        /// <summary>
        /// Finds the highest priority and returns the value for the configuration specified
        /// </summary>
        /// <param name="shopperType">The shopperType in providing the context of the configuration to find, as to build
        /// the registry key and name in issue.</param>
        /// <param name="name">The name of the configuration to find</param>
        /// <returns>Returns the string value for the specified configuration in issue, otherwise null if not found.</returns>
        public string FindHighest(Enums.ShopperType shopperType, string name)
        {
            string val = null;

            foreach (Priority item in priorityList)
            {
                if (item == null) continue;

                // A non-null result ends the walk, so the first source in list order that produces
                // a path wins.
                val = FindPriority(item, shopperType, name);

                if (val != null)
                    return val;
            }

            // Reached only when every entry was null or missed, so this is null; an empty list
            // also returns null.
            return val;
        }

     
        /// <summary>
        /// Uses the same first-hit walk as FindHighest, but each entry yields a folder from
        /// FindFolderPriority; Init uses it to turn None, the application's type and Image into
        /// mapped folder entries.
        /// </summary>
        public string FindHighestFolder(Enums.ShopperType shopperType)
        {
            string val = null;

            foreach (Priority item in priorityList)
            {
                if (item == null) continue;

                val = FindFolderPriority(item, shopperType);

                if (val != null)
                    return val;
            }

            return val;
        }

        /// <summary>
        /// Registry entries, those with no Path, read a value that is itself a file path, while
        /// folder entries search one directory for a file; either way the result must end with the
        /// name plus its extension, or null is returned.
        /// </summary>
        string FindPriority(Priority priority, Enums.ShopperType shopperType, string name)
        {   
            // add '.xml' when the name has no extension
            string nameWithExtension = name.Count(c => c.Equals('.')) >= 1 ? name: name + ".xml";

            // Example: "Layout" is matched as "Layout.xml", while "Layout.json" is kept as given,
            // because any dot counts as an extension. An empty Path marks a registry-backed entry.
            if (String.IsNullOrEmpty(priority.Path))
            {
                // The Document type reads under the add-in configuration key; every other type
                // reads under its own ValroTorKey().
                var key = (shopperType == Enums.ShopperType.Document 
                    ? CommonLibrary.Logging.Constants.AddinConfigurationKey
                    : shopperType.ValroTorKey());

                // The value is looked up under the bare name, not the name with the extension; an
                // entry without a RegistryKey gives null, and File.Exists(null) is false, so that
                // entry misses.
                var val = priority.RegistryKey == null?null: RegistryManager.GetStringValue(priority.RegistryKey, key, name);

                if (File.Exists(val) && val.EndsWith(nameWithExtension, StringComparison.OrdinalIgnoreCase))
                    return val;

                return null;
            }
            else
            {
                string foundFolder;
                // Unmapped folder entries always look in Path plus the type's GalranoEngine()
                // subpath; mapped entries start with no path and only get one in the cases below.
                string checkPath = priority.IsMapped ? null : priority.Path + shopperType.GalranoEngine();

                if (priority.IsMapped)
                {                    
                    // A mapped entry serves its own type, with Image looking in its Shared
                    // subfolder; an Image mapping also serves Specific, using the PP subfolder
                    // under PowerPoint and Word otherwise. Any other pairing leaves checkPath
                    // null, so Directory.Exists fails and the entry misses.
                    if (priority.ShopperType == shopperType)
                    {
                        checkPath = priority.Path + (priority.ShopperType == Enums.ShopperType.Image ? "\\Shared" : string.Empty);
                    }                        
                    else if (priority.ShopperType == Enums.ShopperType.Image && shopperType == Enums.ShopperType.Specific)
                        checkPath = priority.Path + (Models.Settings.Instance.OfficeApplication == Enums.OfficeApplication.PowerPoint ? "\\PP" : "\\Word");
                }

                // A null or absent folder counts as a miss here, before EnumerateFiles would be
                // called on it.
                if (!Directory.Exists(checkPath))
                    return null;

                // always find with extension as it gets correct first file
                foundFolder = Directory.EnumerateFiles(checkPath, "*", SearchOption.TopDirectoryOnly)
                    .FirstOrDefault(file => file.EndsWith(nameWithExtension, StringComparison.OrdinalIgnoreCase));

                // The match is a case-insensitive suffix test on the top level only, so
                // "MyLayout.xml" also satisfies "Layout.xml"; with several candidates the first
                // one enumerated is returned.
                return foundFolder;
            }
        }

        /// <summary>
        /// Registry entries read a folder path stored under the value named by EngineRoot(true) in
        /// the add-in configuration key; path entries build a fixed subfolder instead. Either
        /// result counts only if that directory exists.
        /// </summary>
        string FindFolderPriority(Priority priority, Enums.ShopperType shopperType)
        {
            if (String.IsNullOrEmpty(priority.Path))
            {
                string val = RegistryManager.GetStringValue(priority.RegistryKey, CommonLibrary.Logging.Constants.AddinConfigurationKey, shopperType.EngineRoot(true));

                if (Directory.Exists(val))
                    return val;

                return null;
            }
            else
            {
                // Built as Path + "\ValroTor" + EngineRoot(false); returned only when the directory
                // exists.
                string checkPath = priority.Path + "\\ValroTor" + shopperType.EngineRoot(false);

                if (Directory.Exists(checkPath))
                    return checkPath;

                return null;
            }
        }
    
        /// <summary>
        /// The order below is the lookup priority: current-user registry, local-machine registry,
        /// roaming and local application data, then the mapped folders for None, for the running
        /// application's type (Presentation under PowerPoint, Word otherwise) and for Image, with
        /// ProgramData last.
        /// </summary>
        private static void Init()
        {
            var shopperType = Models.Settings.Instance.OfficeApplication == Enums.OfficeApplication.PowerPoint
                ? Enums.ShopperType.Presentation
                : Enums.ShopperType.Word;

            manager = new PriorityManager();

            manager.AddPriority(new Priority(Registry.CurrentUser));
            manager.AddPriority(new Priority(Registry.LocalMachine));
            manager.AddPriority(new Priority(DirectoryHelper.RoamingApplicationDataPath));
            manager.AddPriority(new Priority(DirectoryHelper.LocalApplicationDataPath));
            // These calls rely on InitializeManager building the folder list before Init runs; if
            // that list were null, GetFolderManager would start InitializeManager again. When no
            // folder exists, FindHighestFolder returns null and that null is passed on as the
            // entry's path.
            manager.AddPriority(new Priority(GetFolderManager().FindHighestFolder(Enums.ShopperType.None), Enums.ShopperType.None));
            manager.AddPriority(new Priority(GetFolderManager().FindHighestFolder(shopperType), shopperType));
            manager.AddPriority(new Priority(GetFolderManager().FindHighestFolder(Enums.ShopperType.Image), Enums.ShopperType.Image));
            manager.AddPriority(new Priority(DirectoryHelper.ProgramDataPath));
        }

        /// <summary>
        /// Folder sources in priority order: user registry, machine registry, then ProgramData,
        /// which FindFolderPriority probes through its ValroTor subfolder.
        /// </summary>
        private static void InitFolderMapping()
        {
            folderMappingManager = new PriorityManager();

            folderMappingManager.AddPriority(new Priority(Registry.CurrentUser));
            folderMappingManager.AddPriority(new Priority(Registry.LocalMachine));
            folderMappingManager.AddPriority(new Priority(DirectoryHelper.ProgramDataPath));
        }

        /// <summary>
        /// Empties any existing lists first, so callers still holding the old instances see them
        /// empty, then replaces both statics; the folder list is built before the main list because
        /// Init reads it.
        /// </summary>
        private static void InitializeManager()
        {
            if (manager != null)
            {
                manager.Clear();
            }
            if (folderMappingManager != null)
            {
                folderMappingManager.Clear();
            }

            InitFolderMapping();
            Init();
        }

        /// <summary>
        /// Builds the lists on first use only; an existing manager is returned as is and is never
        /// refreshed here.
        /// </summary>
        public static PriorityManager GetManager()
        {
            if (manager == null)
                InitializeManager();

            return manager;
        }

        public static PriorityManager GetFolderManager()
        {
            if (folderMappingManager == null)
                InitializeManager();
     
            return folderMappingManager;
        }
    }
}
