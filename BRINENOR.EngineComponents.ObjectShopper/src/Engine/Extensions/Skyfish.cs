using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Business;
using BRINENOR.EngineComponents.Skyfish;
using BRINENOR.EngineComponents.Skyfish.Model;
using BRINENOR.EngineComponents.Skyfish.Model.Search;
using BRINENOR.EngineComponents.Skyfish.Model.Search.Response;
using ImageItem = BRINENOR.EngineComponents.Configurations.Models.ImageItem;
using ImageFileInfo = BRINENOR.EngineComponents.ObjectShopper.ApiRepository.ImageFileInfo;
using BRINENOR.EngineComponents.Configurations.Models.Data;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions
{
    /// <summary>
    /// Extension helpers that turn Skyfish folder data into an ImageItem tree and fill the local
    /// image cache, with an extra original-size copy for PNG files.
    /// </summary>
    public static class Skyfish
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Gets the folders tree.
        /// </summary>
        /// <param name="sf">The <see cref="Wrapper"/> for the Skyfish API.</param>
        /// <param name="repositoryItem">The <see cref="RepositoryItem"/> to work with.</param>
        /// <returns>
        /// Root <see cref="List<ImageItem>"/> folders tree.
        /// </returns>
        public static List<ImageItem> GetFoldersTree(this Wrapper sf, RepositoryItem repositoryItem)
        {
            LoggerX.LogDebugX(logger, "Skyfish::GetFoldersTree - begin");

            Folders sfFolders = sf.Folders;
            var root = new List<ImageItem>();

            // With no folder list the caller gets an empty list, never null.
            if (null == sfFolders)
            {
                return root;
            }

            // Top-level folders are those whose ParentId is 0.
            List<ImageItem> list = CreateFoldersTree(sfFolders, 0);

            LoggerX.LogDebugX(logger, "Skyfish::GetFoldersTree - end");
            return list;
        }

        /// <summary>
        /// Creates the folders tree.
        /// </summary>
        /// <param name="sfFolders">The SF folders list.</param>
        /// <param name="rootId">The root folder id.</param>
        /// <returns><see cref="List<ImageItem>"/> folders tree.</returns>
        private static List<ImageItem> CreateFoldersTree(this Folders sfFolders, int rootId)
        {
            // Recursive: each call takes the folders whose ParentId equals rootId and builds their
            // children first. A folder whose ParentId is neither 0 nor the Id of another folder is
            // never reached.
            List<ImageItem> list = new List<ImageItem>();

            // e.g., add to folders the subfolders
            foreach (FolderDetail folder in sfFolders.Where(x => x.ParentId == rootId))
            {
                // FullPath stays empty for folders. The label is the folder name followed by the
                // file-count suffix from FormatChildrenCount.
                var item = new ImageItem
                {
                    Children = CreateFoldersTree(sfFolders, folder.Id), 
                    FullPath = string.Empty,
                    FolderId = folder.Id,
                    FilesCount = folder.FilesCount,
                    Label = folder.Name + XmlGenerator<ImageItem>.FormatChildrenCount(folder.FilesCount, Configurations.Enums.ShopperType.Image)
                };

                list.Add(item);
            }

            return list;
        }

        /// <summary>
        /// Gets the download file name from the image info.
        /// </summary>
        /// <param name="identifier">The unique image identifier from Skyfish.</param>
        /// <param name="imageSize">The image size.</param>
        /// <returns>
        /// The full filename to download the image to.
        /// </returns>
        public static string DownloadFileName(string identifier, string imageSize)
        {
            // Identifier "abc" and size "200" give "abc_200.jpg". The extension is always .jpg,
            // whatever the source format.
            return string.Format("{0}_{1}.jpg", identifier, imageSize);
        }

        /// <summary>
        /// Gets the download file name from the image info.
        /// </summary>
        /// <param name="identifier">The unique image identifier from Skyfish.</param>        
        /// <returns>
        /// The full filename to download the image to.
        /// </returns>
        public static string DownloadFileName(string identifier)
        {
            // Name of the original-size copy kept for PNG files, e.g. "abc" gives
            // "abc_original.png", which does not clash with the sized names.
            return string.Format("{0}_original.png", identifier);
        }

        /// <summary>
        /// The path of a downloaded library image in the image cache folder.
        /// </summary>
        public static string GetThumbnailPath_Skyfish(this string fileName)
        {
            // In this system's separators: image files are also opened natively, by GDI+.
            return (Configurations.Enums.ShopperType.Image.Cache() + "\\" + fileName).Replace('\\', System.IO.Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Optains the actual image path by a file ID and an image size.
        /// </summary>
        /// <param name="sf">The <see cref="Wrapper"/> for the Skyfish API.</param>
        /// <param name="fileId">The unique file ID from Skyfish.</param>
        /// <param name="imageInsertSize">Size of the image insert.</param>
        /// <returns>Path for the image.</returns>
        public static string ImageDownloadPath(this Wrapper sf, string fileId, string imageInsertSize)
        {
            // An empty string, not null, tells the caller that no download info was found.
            MediaFields fileInfo = sf.GetFileDownloadInfo(fileId, imageInsertSize);
            if (null != fileInfo)
            {
                return sf.ImageDownloadPath(new ImageFileInfo(fileId, fileInfo.ThumbnailUrl, imageInsertSize, fileInfo.Created));
            }

            return string.Empty;
        }

        /// <summary>
        /// Optains the actual image path by filename and an image size.
        /// </summary>
        /// <param name="sf">The <see cref="Wrapper"/> for the Skyfish API.</param>
        /// <param name="imageInfo">The image properties info.</param>
        /// <returns>Path for the image.</returns>
        public static string ImageDownloadPath(this Wrapper sf, ImageFileInfo imageInfo)
        {
            // ShopperCore13 - 737 - Added original image download to support resizing
            string cachePath = DownloadFileName(imageInfo.Identifier, imageInfo.DownloadSize).GetThumbnailPath_Skyfish();
            // Stays empty unless the file name ends in ".png", ignoring case and surrounding
            // spaces.
            string cachePathPng = string.Empty;
            if (imageInfo.Filename.Trim().ToLower().EndsWith(".png"))
            {
                cachePathPng = DownloadFileName(imageInfo.Identifier).GetThumbnailPath_Skyfish();
            }

            try
            {
                // A sized file already in the cache is reused without downloading again. The PNG
                // original is still checked separately below.
                if (!System.IO.File.Exists(cachePath))
                {
                    bool downloadResult;
                    if (sf.IsColourboxAndInsertSize(imageInfo.FolderId, imageInfo.DownloadSize))
                    {
                        // this is opposite to all other repositories, skyfish apparently do still allow downloads of original files - if the insert size is renamed back to the original size
                        // this will download the original file and is a fallback from a TIMEOUT = error condition
                        downloadResult = sf.Download(imageInfo.Identifier, imageInfo.DownloadSize, cachePath);
                    }
                    else
                    {
                        // ShopperCore13-963
                        // ShopperCore13-718 - Skyfish changed something that we can no longer download images via the API
                        downloadResult = DirectoryStructureExtensions.DownloadImageFromUrl(imageInfo.DownloadSourceUri, cachePath);
                        
                        // The PNG result is not checked here, so cachePath depends only on the
                        // sized download.
                        if (imageInfo.Filename.Trim().ToLower().EndsWith(".png") && !System.IO.File.Exists(cachePathPng))
                        {
                            sf.Download(imageInfo.Identifier, cachePathPng);
                        }
                    }

                    // if download does not work
                    if (!downloadResult)
                    {
                        // An empty path tells the caller that no image is available.
                        cachePath = string.Empty;
                    }
                }

                // ShopperCore13 - 737 - Added original image download to support resizing
                if (imageInfo.Filename.Trim().ToLower().EndsWith(".png") && !string.IsNullOrEmpty(cachePathPng) &&
                    !System.IO.File.Exists(cachePathPng))
                {
                    // This runs even when the sized file was already cached, so a missing original
                    // is fetched on a later call. Its result is not checked.
                    sf.Download(imageInfo.Identifier, cachePathPng);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the existence checks or the downloads is logged and yields an
                // empty path.
                cachePath = string.Empty;
                ex.LogExceptionTrace(logger);
            }

            LoggerX.LogDebugX(logger, "Skyfish::ImageDownloadPath - cachePath=" + cachePath);
            return cachePath;
        }

        /// <summary>
        /// ShopperCore13-761
        /// </summary>
        public static bool UpdateItem(this Wrapper wrapper, string imageThumbnailSize, BaseData item)
        {
            // Refreshes the item's identifier, cached image path and repository path from Skyfish.
            // Returns true only when a non-blank cached path was produced.
            MediaFields fileRefreshed;

            // For these folders the file comes from the wrapper's cache, not from a lookup by id.
            if (Wrapper.IsColourbox(item.FolderId))
            {
                fileRefreshed = wrapper.CacheGetFile(item.Identifier);
            }
            else
            {
                // A FolderId of 0 or less is sent as an empty string.
                var identifier = new Identifier
                    {
                        UniqueMediaId = item.Identifier,
                        FolderId = item.FolderId > 0 ? item.FolderId.ToString() : string.Empty, // ShopperCore17-132
                        Filename = item.Filename
                    };

                fileRefreshed = wrapper.GetFileById(identifier, imageThumbnailSize, null);
            }

            if (!wrapper.IsValid(fileRefreshed))
            {
                return false;
            }

            bool result = false;
            if (fileRefreshed.UniqueMediaId != item.Identifier)
            {
                // The item takes the id returned by the service, so the download path and the
                // repository path below are built from that id.
                item.Identifier = fileRefreshed.UniqueMediaId;
            }

            // This ImageFileInfo carries the item's FolderId, which ImageDownloadPath uses to
            // choose between the wrapper download and the URL download.
            item.Source = wrapper.ImageDownloadPath(
                new ImageFileInfo(item.Identifier, fileRefreshed.ThumbnailUrl, imageThumbnailSize, fileRefreshed.Created, item.FolderId));

            // ShopperCore13-958
            item.RepositoryFilePath = wrapper.GetFileRepositoryPath(item.Identifier);

            result = !string.IsNullOrWhiteSpace(item.Source);

            return result;
        }

        public static bool UpdateItem(RepositoryItem repository, BaseData item) // ShopperCore13-761
        {
            // Null or non-API repositories are not refreshed and report false.
            if (null == repository || !repository.IsApi)
            {
                return false;
            }

            var wrapper = repository.ItemApi.Wrapper as Wrapper;
            return UpdateItem(wrapper, repository.ItemApi.ImageThumbnailSize, item);
        }
    }
}
