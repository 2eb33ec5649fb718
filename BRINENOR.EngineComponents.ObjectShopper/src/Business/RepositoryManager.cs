using NLog;
using BRINENOR.EngineComponents.CommonLibrary;
using BRINENOR.EngineComponents.CommonLibrary.Enums;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Application.Serialization;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.Common;
using BRINENOR.EngineComponents.ObjectShopper.Managers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using AppDataPath = BRINENOR.EngineComponents.Configurations.Application.Business.AppDataPath;
using Settings = BRINENOR.EngineComponents.Configurations.Models.Settings;

namespace BRINENOR.EngineComponents.ObjectShopper.Business
{
    /// <summary>
    /// This class is being used to synchronize all the repositories, predefined and custom. 
    /// The sync contains all the folders or files that are to be searched by the main search 
    /// unit. The repository manager is generating a new cache for each repository.
    /// </summary>
    public static class RepositoryManager
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These are process-wide flags written by SyncRepositories and AddApiItem, and the last
        /// write wins.
        /// </summary>
        private static bool isNoInternetConnection;
        private static bool isSkyfish;

        public static bool IsNoInternetConnection
        {
            get { return isNoInternetConnection; }
            set { isNoInternetConnection = value; }
        }

        public static bool IsSkyfish
        {
            get { return isSkyfish; }
            set { isSkyfish = value; }
        }

        /// <summary>
        /// This is the method responsible for synchronizing all the predefined repositories.
        /// </summary>
        public static void SyncRepositories(this ShopperType shopperType)
        {
            // IsSkyfish is overwritten on every pass, so after the loop it reflects only the last
            // predefined image item.
            foreach (RepositoryItem repositoryItem in Settings.Instance.PredefinedImageRepositories)
            {
                if (repositoryItem.ItemApi.Type.Equals("skyfish"))
                {
                    if (!ShopperPrerequisitiesHelper.InternetAccessEnabled())
                    {
                        IsNoInternetConnection = true;
                        IsSkyfish = true;
                        // With no internet access for a skyfish item, this returns before either
                        // sync runs, so the standard repositories are not reloaded either.
                        return;
                    }

                    IsNoInternetConnection = false;
                    IsSkyfish = true;
                }
                else
                {
                    IsSkyfish = false;
                }
            }

            // These lambdas are deferred. Nothing loads until ApplyAppropriateAction invokes one.
            Action standardRepositoryAction = () => SyncStandardRepositories(shopperType);
            Action imageRepositoryAction = () => SyncImageRepositories(shopperType);

            // The standard action fills two of the three slots and the image action the third.
            // Which one runs is chosen from the Office application and shopperType.
            Configurations.Application.Business.AppropriateAction.ApplyAppropriateAction(Settings.Instance.OfficeApplication, shopperType, standardRepositoryAction, standardRepositoryAction, imageRepositoryAction);
        }

        /// <summary>
        /// This is the method responsible for adding a custom repository to the locations list.
        /// </summary>
        /// <param name="repository"></param>
        /// <returns></returns>
        public static Result AddCustomRepository(this RepositoryItem repository)
        {
            if (!Directory.Exists(repository.Path))
            {
                //error message, directory not found
                return Result.NotFound;
            }

            // Duplicates are matched by exact path text with ordinal, case-sensitive equality.
            // Paths that differ only in case or a trailing separator count as different
            // repositories.
            if (
                Configurations.Application.Business.AppropriateAction.ApplyActionForResult(Settings.Instance.OfficeApplication,
                    repository.ShopperType,
                    () =>
                        Settings.Instance.CustomRepositories.Find(
                            item => item.Path.Equals(repository.Path)),
                    () =>
                        Settings.Instance.CustomImageRepositories.Find(
                            item => item.Path.Equals(repository.Path))) != null)
            {
                return Result.AlreadyExists;
            }

            // Empty is also returned when EngineContentPath yields nothing or when listing the
            // folder throws, because CheckRepository returns false in both cases.
            if (!CheckRepository(Repository.Custom, repository.ShopperType, repository.Path))
            {
                return Result.Empty;
            }

            // IsCustom must be set before storing, because DeleteCustomRepository refuses any item
            // without it.
            repository.IsCustom = true;
            Action standardRepositoryAction = () => Settings.Instance.CustomRepositories.Add(repository);
            Action docImageRepositoryAction = () => Settings.Instance.CustomImageRepositories.Add(repository);
            Configurations.Application.Business.AppropriateAction.ApplyAppropriateAction(Settings.Instance.OfficeApplication, repository.ShopperType,
                standardRepositoryAction, docImageRepositoryAction);

            // Shapes and Flowchart get a per-repository cache map. Every other type rebuilds the
            // whole image dictionary.
            if (repository.ShopperType == ShopperType.Shapes || repository.ShopperType == ShopperType.Flowchart)
            {
                MapRepository(repository);
            }
            else
            {
                GenerateImageRepositoriesContent();
            }

            return Result.Success;
        }

        /// <summary>
        /// This is the method responsible for removing a custom repository from the locations list.
        /// </summary>
        /// <param name="repository"></param>
        /// <returns></returns>
        public static Result DeleteCustomRepository(this RepositoryItem repository)
        {
            Cache cache;

            if (!repository.IsCustom)
            {
                return Result.NotAllowed;
            }

            // Remove reports whether an entry was actually removed. If nothing was removed, the
            // result is NotFound and no cache is touched.
            if (Configurations.Application.Business.AppropriateAction.ApplyActionForResult(Settings.Instance.OfficeApplication, repository.ShopperType,
                () => Settings.Instance.CustomRepositories.Remove(repository),
                () => Settings.Instance.CustomImageRepositories.Remove(repository)))
            {
                if (repository.ShopperType == ShopperType.Shapes || repository.ShopperType == ShopperType.Flowchart)
                {
                    cache = MappingManager.Has(Settings.Instance.CacheRepositories, repository);
                    if (cache != null)
                    {
                        // The cache entry leaves memory before its folder is deleted. A failed
                        // folder delete is only logged and the result stays Success.
                        Settings.Instance.CacheRepositories.Remove(cache);

                        try
                        {
                            if (Directory.Exists(cache.CachePath))
                            {
                                Directory.Delete(cache.CachePath, true);
                            }
                        }
                        catch (Exception exx)
                        {
                            ExceptionExtensions.LogExceptionTrace(logger, exx, $"Deleting directory {cache.CachePath} ");
                        }
                    }
                }
                else
                {
                    GenerateImageRepositoriesContent();
                }
                return Result.Success;
            }
            return Result.NotFound;
        }

        /// <summary>
        /// This is the method responsible for saving the custom repositories on an xml file. 
        /// A new custom repository will be appended to the file, so the whole list of repositories 
        /// will be saved, the predefined and the custom ones.
        /// </summary>
        public static void SerializeCustomRepositories(this ShopperType shopperType)
        {
            // The path is resolved outside the try so that the catch can include it in the log.
            var serializePath = shopperType.CustomRepositoriesXml();
            try
            {
                // Only the image branch filters by shopperType. CustomImageRepositories holds
                // custom items of the given type and of Excel together, and each type's XML must
                // receive only its own entries. The standard list is saved whole.
                Configurations.Application.Business.AppropriateAction.ApplyAppropriateAction(Settings.Instance.OfficeApplication, shopperType,
                () => ObjectXMLSerializer<List<RepositoryItem>>.Save(Settings.Instance.CustomRepositories,
                    serializePath),
                () =>
                    ObjectXMLSerializer<List<RepositoryItem>>.Save(
                        Settings.Instance.CustomImageRepositories.
                            Where(repository => repository.ShopperType == shopperType)
                            .ToList(), serializePath));
            }
            catch (Exception exx)
            {
                ExceptionExtensions.LogExceptionTrace(logger, exx, $"Serializing {serializePath}");
            }
        }


        private static void SyncStandardRepositories(this ShopperType shopperType)
        {
            LoadStandardPredefinedRepositories(shopperType);
            LoadStandardCustomRepositories(shopperType);

            if (Settings.Instance.PredefinedRepositories.Count > 0)
            {
                // The first predefined entry decides the default. Load order gives precedence to
                // current user paths, then local user, local machine, all users and optional
                // content.
                Settings.Instance.StandardRepository = Settings.Instance.PredefinedRepositories[0].Repository;
            }
            else
            {
                if (Settings.Instance.CustomRepositories.Count > 0)
                {
                    Settings.Instance.StandardRepository = Repository.Custom;
                }
                else
                {
                    Settings.Instance.StandardRepository = Repository.Empty;
                }
            }

            GenerateRepositoriesContent(shopperType);
        }

        private static void SyncImageRepositories(this ShopperType shopperType)
        {
            // Both image lists are cleared once and then filled for the given type and for Excel,
            // so items of both types accumulate. LoadImageCustomRepositories never clears the list
            // itself, so calling it again without this clear appends a second copy.
            Settings.Instance.PredefinedImageRepositories.Clear();
            LoadImagePredefinedRepositories(shopperType);
            LoadImagePredefinedRepositories(ShopperType.Excel);
            Settings.Instance.CustomImageRepositories.Clear();
            LoadImageCustomRepositories(shopperType);
            LoadImageCustomRepositories(ShopperType.Excel);

            if (Settings.Instance.PredefinedImageRepositories.Count > 0)
            {
                Settings.Instance.ImageRepository = Settings.Instance.PredefinedImageRepositories[0].Repository;
            }
            else
            {
                if (Settings.Instance.CustomImageRepositories.Count > 0)
                {
                    Settings.Instance.ImageRepository = Repository.Custom;
                }
                else
                {
                    Settings.Instance.ImageRepository = Repository.Empty;
                }
            }

            GenerateImageRepositoriesContent();
        }

        /// <summary>
        /// Gets the predefined repositories and loads them in hierarchical structure.
        /// The hierarchical structure is independent of the XML file so the shadow tree 
        /// folders won't be shown but the repositories will be. At the same time the method
        /// checks for valid repositories existence on disk, if a repository item is not found
        /// on disk the method will not add it in the repositories list.
        /// </summary>
        private static void LoadStandardPredefinedRepositories(this ShopperType shopperType)
        {
            Settings.Instance.PredefinedRepositories.Clear();

            string repositoryPath;

            // The order of these AddRange calls sets list order, and that order picks the default
            // repository in SyncStandardRepositories.
            foreach (var currentUserPath in AppDataPath.CurrentUserPaths(shopperType))
            {
                repositoryPath = currentUserPath;
                Settings.Instance.PredefinedRepositories.AddRange(
                   repositoryPath.ToDirectory().GetTopLevelDirectories(Repository.PredefinedCurrentUser, shopperType));
            }

            Settings.Instance.PredefinedRepositories.AddRange(
                Configurations.Application.Business.AppDataPath.EngineContentPath(Repository.PredefinedLocalUser, shopperType).ToDirectory().GetTopLevelDirectories(Repository.PredefinedLocalUser, shopperType));

            Settings.Instance.PredefinedRepositories.AddRange(
                Configurations.Application.Business.AppDataPath.EngineContentPath(Repository.PredefinedLocalMachine, shopperType).ToDirectory().GetTopLevelDirectories(Repository.PredefinedLocalMachine, shopperType));

            foreach (var localMachinePath in AppDataPath.LocalMachinePaths(shopperType))
            {
                repositoryPath = localMachinePath;
                Settings.Instance.PredefinedRepositories.AddRange(
                   repositoryPath.ToDirectory().GetTopLevelDirectories(Repository.PredefinedAllUsers, shopperType));
            }

            Settings.Instance.PredefinedRepositories.AddRange(
                Configurations.Application.Business.AppDataPath.EngineContentPath(Repository.PredefinedOptional, shopperType).ToDirectory().GetTopLevelDirectories(Repository.PredefinedOptional, shopperType));
        }

        /// <summary>
        /// Gets the predefined image repositories and loads them in hierarchical structure.
        /// The hierarchical structure is independent of the XML file so the shadow tree 
        /// folders won't be shown but the repositories will be. At the same time the method
        /// checks for valid image repositories existence on disk, if a image repository item is not found
        /// on disk the method will not add it in the repositories list.
        /// </summary>
        private static void LoadImagePredefinedRepositories(this ShopperType shopperType)
        {
            LoggerX.LogDebugX(logger, $"LoadImagePredefinedRepositories - enter: shopperType={shopperType}");

            // The machine-level API list is used only when the user-level list is null or empty.
            // The two are never merged.
            var itemsApi = AppDataPath.CurrentUserApi(shopperType);
            if (itemsApi == null || itemsApi.Count == 0)
            {
                itemsApi = AppDataPath.LocalMachineApi(shopperType);
            }
            LoggerX.LogDebugX(logger, $"LoadImagePredefinedRepositories - itemsApi:{itemsApi.Count()}");

            Settings.Instance.PredefinedImageRepositories.AddRange(
                itemsApi.Select(i => new RepositoryItem
                {
                    ItemApi = i,
                    Name = i.RepositoryName,
                    Repository = Repository.PredefinedCurrentUser,
                    ShopperType = shopperType,
                    IsCustom = false
                }));

            foreach (var currentUserPath in AppDataPath.CurrentUserPaths(shopperType))
            {
                var repositoryPath = currentUserPath;
                Settings.Instance.PredefinedImageRepositories.AddRange(
                   repositoryPath.ToDirectory().GetTopLevelDirectories(Repository.PredefinedCurrentUser, shopperType));
            }

            Settings.Instance.PredefinedImageRepositories.AddRange(
                Configurations.Application.Business.AppDataPath.EngineContentPath(Repository.PredefinedLocalUser, shopperType).ToDirectory().GetTopLevelDirectories(Repository.PredefinedLocalUser, shopperType));

            // Local machine content follows local user content, matching the standard load order.
            Settings.Instance.PredefinedImageRepositories.AddRange(
                Configurations.Application.Business.AppDataPath.EngineContentPath(Repository.PredefinedLocalMachine, shopperType).ToDirectory().GetTopLevelDirectories(Repository.PredefinedLocalMachine, shopperType));

            foreach (var localMachinePath in AppDataPath.LocalMachinePaths(shopperType))
            {
                var repositoryPath = localMachinePath;
                Settings.Instance.PredefinedImageRepositories.AddRange(
                   repositoryPath.ToDirectory().GetTopLevelDirectories(Repository.PredefinedAllUsers, shopperType));
            }

            
            // Excel-type content is read from a "\PP" subfolder under PowerPoint and a "\Word"
            // subfolder otherwise. All other types read from "\Shared".
            var key = shopperType == ShopperType.Excel ? (Settings.Instance.OfficeApplication == OfficeApplication.PowerPoint ? @"\PP" : @"\Word") : @"\Shared";

            Settings.Instance.PredefinedImageRepositories.AddRange(
                Configurations.Application.Business.AppDataPath.EngineContentPath(Repository.PredefinedOptional, shopperType, key).ToDirectory().GetTopLevelDirectories(Repository.PredefinedOptional, shopperType));
            
        }

        /// <summary>
        /// Gets the custom repositories located on the xml file and loads them after 
        /// removing the duplicated items.The loaded repositories will be predefined or unknown, at this 
        /// moment the repositories that were found are still off disk. The method LoadCache is loading
        /// them in the memory cache.
        /// </summary>
        private static void LoadStandardCustomRepositories(this ShopperType shopperType)
        {
            Settings.Instance.CustomRepositories.Clear();

            // A missing XML leaves the list empty. Distinct drops duplicates as defined by
            // RepositoryItem equality.
            if (File.Exists(shopperType.CustomRepositoriesXml()))
            {
                Settings.Instance.CustomRepositories.AddRange(
                ObjectXMLSerializer<List<RepositoryItem>>.Load(shopperType.CustomRepositoriesXml()).Distinct());
            }
        }

        /// <summary>
        /// Gets the custom image repositories (local and from engine content folder that are repositories
        /// folders or .xml files) located on the xml file and loads them after 
        /// removing the duplicated items.The loaded image repositories will be predefined or unknown, at this 
        /// moment the repositories that were found are still off disk. The method LoadCache is loading
        /// them in the memory cache.
        /// </summary>
        private static void LoadImageCustomRepositories(this ShopperType shopperType)
        {
            if (File.Exists(shopperType.CustomRepositoriesXml()))
            {
                Settings.Instance.CustomImageRepositories.AddRange(
                ObjectXMLSerializer<List<RepositoryItem>>.Load(shopperType.CustomRepositoriesXml()).Distinct());
            }
        }

        /// <summary>
        /// This method is initializing and building the cache of mapped cache items.
        /// It is deserializing the mapped cache items from the mapping XML file and 
        /// putting the deserialized object in Settings.Instance.CacheRepositories collection.
        /// After the cache is being populated with mapped cache items the method is removing
        /// the unused cache items so the unused XML cache files will be deleted. The next step
        /// is to load the predefined and the custom repositories cache.
        /// </summary>

        private static void GenerateRepositoriesContent(this ShopperType shopperType)
        {
            // If the mapping XML yields null, the cache list stays empty and every cache folder is
            // cleaned and rebuilt.
            Settings.Instance.CacheRepositories.Clear();

            //It uses a new list from the mapping XML file
            List<Cache> cacheItemList = MappingManager.Deserialize(shopperType.MappingXml());

            if (cacheItemList != null)
            {
                //Populate the memory cache container with the new one 
                Settings.Instance.CacheRepositories.AddRange(cacheItemList);
            }

            //Building the corresponding mapped XMLs
            CleanCacheFolders(shopperType.Predefined());
            CleanCacheFolders(shopperType.Custom());
            LoadCache(Settings.Instance.PredefinedRepositories.ToList());
            LoadCache(Settings.Instance.CustomRepositories.ToList());

            //Rewriting the cache container
            MappingManager.Serialize(Settings.Instance.CacheRepositories, shopperType);
        }

        private static void CleanCacheFolders(string folderPath)
        {
            if (!Directory.Exists(folderPath)) return;

            var folders = Directory.GetDirectories(folderPath).ToList();

            foreach (var folder in folders)
            {
                var directoryParse = new DirectoryInfo(folder);
                var found = false;

                foreach (var cacheItem in Settings.Instance.CacheRepositories)
                {
                    // The folder name must equal the Identifier exactly. String equality here is
                    // ordinal and case-sensitive.
                    if (cacheItem.Identifier == directoryParse.Name)
                    {
                        found = true;
                    }
                }

                if (!found)
                {
                    try
                    {
                        foreach (var file in Directory.EnumerateFiles(folder, "*.*", SearchOption.AllDirectories))
                        {
                            // File.Delete throws on read-only files, so attributes are reset to
                            // Normal first.
                            File.SetAttributes(file, FileAttributes.Normal);
                            File.Delete(file);
                        }

                        // Sorting by path length, longest first, removes nested folders before
                        // their parents. Directory.Delete with recursive set to false throws on a
                        // non-empty folder, so "A\B\C" must go before "A\B".
                        foreach (var dir in Directory.EnumerateDirectories(folder, "*", SearchOption.AllDirectories)
                            .OrderByDescending(d => d.Length))
                        {
                            Directory.Delete(dir, false);
                        }
                        // The folder is empty by now, so a non-recursive delete is enough. Any
                        // exception abandons only this folder; it is logged and the loop moves to
                        // the next one.
                        Directory.Delete(folder);
                    }
                    catch (Exception ex)
                    {
                        ExceptionExtensions.LogExceptionTrace(logger, ex);
                    }
                }
            }
        }

        private static void AddItemCount(ImageItem tempItem, RepositoryItem repositoryItem)
        {
            var parentFolder = new DirectoryInfo(repositoryItem.Path);
            tempItem.FilesCount = XmlGenerator<ImageItem>.GetChildrenFilesCount(parentFolder, ShopperType.Images);
            // The file count is appended to the label, so this must run after Label is set.
            tempItem.Label += XmlGenerator<ImageItem>.FormatChildrenCount(tempItem.FilesCount, ShopperType.Images);
        }

        /// <summary>
        /// Reads all the image repositories and stores them into a new dictionary which will hold
        /// only one instance of the repositories that are valid. Repositories that turn out to be
        /// empty are not stored in the dictionary.
        /// </summary>
        private static void GenerateImageRepositoriesContent()
        {
            RepositoryItem repositoryItem;

            Settings.Instance.ImageRepositoriesDictionary.Clear();
            foreach (RepositoryItem repItem in Settings.Instance.PredefinedImageRepositories)
            {
                repositoryItem = repItem;

                // An item with both a path and a valid API entry is skipped entirely. An item with
                // neither falls through to AddPathItem, which ignores a blank path.
                if (!String.IsNullOrWhiteSpace(repositoryItem.Path) && repositoryItem.ItemApi.IsValid)
                {
                    continue;
                }

                if (repositoryItem.ItemApi.IsValid)
                {
                    AddApiItem(repositoryItem);
                }
                else
                {
                    AddPathItem(repositoryItem);
                }
            }

            // Custom image repositories are always folder-based and never go through the API.
            foreach (RepositoryItem repItem in Settings.Instance.CustomImageRepositories)
            {
                repositoryItem = repItem;
                AddPathItem(repositoryItem);
            }
        }

        private static void AddPathItem(RepositoryItem repositoryItem)
        {
            if (repositoryItem == null
                || String.IsNullOrWhiteSpace(repositoryItem.Path))
            {
                return;
            }

            string repositoryItemContentTag;
            var imageItem = (new ImageItem
            {
                FullPath = repositoryItem.Path,
                Label = repositoryItem.Path.GetFileNameFromPath(),
                LastModifiedDate = repositoryItem.Path.GetLastModifiedDate(ShopperType.Images),
                Children = XmlGenerator<ImageItem>.GetChildren(repositoryItem.Path, ShopperType.Images, TreeNodeType.Shadow, out repositoryItemContentTag)
            });

            AddItemCount(imageItem, repositoryItem);
            // A folder is kept if it has visible items or is empty but still holds filtered data.
            // Dictionary.Add throws on a duplicate key, so the ContainsKey check keeps the first
            // item.
            if ((imageItem.IsEmptyButContainsData(ShopperType.Images, FilterExtension.Filter) || !imageItem.IsEmpty())
            && !Settings.Instance.ImageRepositoriesDictionary.ContainsKey(repositoryItem))
            {
                Settings.Instance.ImageRepositoriesDictionary.Add(repositoryItem, imageItem);
            }
        }

        private static void AddApiItem(RepositoryItem repositoryItem)
        {
            if (repositoryItem == null
                || !repositoryItem.ItemApi.IsValid)
            {
                return;
            }
            var wrapper = new Skyfish.Wrapper(
                    repositoryItem.ItemApi.Url,
                    repositoryItem.ItemApi.Username,
                    repositoryItem.ItemApi.Pass,
                    repositoryItem.ItemApi.ApiKey,
                    repositoryItem.ItemApi.ApiSecret,
                    repositoryItem.ItemApi.RepositoryName,
                    repositoryItem.ItemApi.ImageInsertSize);

            // Without a connection the item is left out of the dictionary and the flags record
            // why. IsSkyfish is only ever set to true here.
            if (wrapper.IsNoInternetConnection)
            {
                IsNoInternetConnection = true;
                if (repositoryItem.ItemApi.Type.Equals("skyfish"))
                    IsSkyfish = true;
                return;
            }
            IsNoInternetConnection = false;

            var imageItem = new ImageItem
            {
                FullPath = string.Empty,
                Label = repositoryItem.ItemApi.RepositoryName,
                LastModifiedDate = DateTime.Now,
                Children = Engine.Extensions.Skyfish.GetFoldersTree(wrapper, repositoryItem)
            };

            // The wrapper is attached only to items that actually enter the dictionary.
            if (!imageItem.IsEmpty() && !Settings.Instance.ImageRepositoriesDictionary.ContainsKey(repositoryItem))
            {
                repositoryItem.ItemApi.Wrapper = wrapper;
                Settings.Instance.ImageRepositoriesDictionary.Add(repositoryItem, imageItem);
            }
        }

        /// <summary>
        /// Maps a serialized repository and generates the associated .xml file that will
        /// be read by Windows Treeview component, the mapped cache  will be updated
        /// if one of the follwing fail:    a)the cache mapping version is not compatible with the
        /// current version of the add-in
        ///                                 b)the repository has changed in any way (new subfolders of files)
        ///                                 c)the associated .xml files were deleted
        /// </summary>
        /// <param name="repository"></param>
        private static void MapRepository(this RepositoryItem repository)
        {
            Cache cacheRepository = MappingManager.Has(Settings.Instance.CacheRepositories, repository);

            if (cacheRepository == null) //iff the repository is a new one, a map of its content will be created
            {
                Cache mapCache = MappingManager.MapCache(repository);
                mapCache.XmlFile = mapCache.GenerateContent(repository.ShopperType);
                Settings.Instance.CacheRepositories.Add(mapCache);
            }
            else //iff a mapped cache already exists
            {
                if (!cacheRepository.IsValid())//iff the current map cache does not correspond
                //to the current version of the add-in, a new mapping version is being created
                {
                    Settings.Instance.CacheRepositories.Remove(cacheRepository);
                    cacheRepository = MappingManager.MapCache(repository);
                    Settings.Instance.CacheRepositories.Add(cacheRepository);
                }

                // Content is regenerated on every call, even for a cache that is still valid.
                cacheRepository.XmlFile = cacheRepository.GenerateContent(repository.ShopperType);
            }
        }

        /// <summary>
        /// This method is iterating through each repository in the collection that is provided as an argument 
        /// and runs the method MapRepository for each repository.
        /// </summary>
        /// <param name="repositoriesList"></param>

        private static void LoadCache(this IEnumerable<RepositoryItem> repositoriesList)
        {
            foreach (RepositoryItem repository in repositoriesList) //iterate over the predefined and custom repositories lists
            {
                // Each repository is mapped in list order, predefined lists before custom ones as
                // called from GenerateRepositoriesContent.
                MapRepository(repository);
            }
        }

        /// <summary>
        /// This is the method responsible for putting all the content from a repository into a list of 
        /// strings and will check if the repository contains at least one subfolder or one file. The 
        /// method will return true if the repository contains at least one subfolder or one file, and false if it 
        /// doesn't(if the repository has no subfolders or files).
        /// </summary>
        /// <param name="repository"></param>
        /// <param name="customPath"></param>
        /// <returns></returns>
        private static bool CheckRepository(this Repository repository, ShopperType shopperType, string customPath = null)
        {
            // A null or empty content path counts as an unusable repository.
            if (!String.IsNullOrEmpty(
                Configurations.Application.Business.AppDataPath.EngineContentPath(repository, shopperType, customPath)))
            {
                try
                {
                    IEnumerable<string> dirs =
                        Directory.GetDirectories(Configurations.Application.Business.AppDataPath.EngineContentPath(repository, shopperType, customPath), "*",
                            SearchOption.AllDirectories);
                    // True as soon as any subdirectory, at any depth, contains a file accepted by
                    // the filter for shopperType.
                    if (dirs.Count(item =>
                        Directory.GetFiles(Configurations.Application.Business.AppDataPath.EngineContentPath(repository, shopperType, item), "*.*",
                            SearchOption.AllDirectories).Count(
                                file =>
                                    new FileInfo(file).Filter(shopperType)) > 0) > 0)
                    {
                        return true;
                    }
                    // Files lying directly in the root folder are seen only by this recursive
                    // listing.
                    IEnumerable<string> files =
                        Directory.GetFiles(Configurations.Application.Business.AppDataPath.EngineContentPath(repository, shopperType, customPath), "*.*",
                            SearchOption.AllDirectories);
                    return
                        files.Count(
                            item =>
                                new FileInfo(item).Filter(shopperType)) > 0;
                }
                catch (Exception ex)
                {
                    // Exceptions such as a denied folder are logged, and the repository is then
                    // treated as empty.
                    ExceptionExtensions.LogExceptionTrace(logger, ex, $"Directory \'{Configurations.Application.Business.AppDataPath.EngineContentPath(repository, shopperType, customPath)}\'.");
                }
            }

            return false;
        }
    }
}
