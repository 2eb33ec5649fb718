/*
 * Lists images either from a local folder or from a repository wrapper's cached folder listing,
 * turns each into an ImageFavorite, and publishes one progress report for each image on the
 * current page of the shared MultipageArgs. The constructor fixes which of the two sources is
 * used. DoWork then runs on the worker's asynchronous operation and checks the shared
 * WorkerAsyncContext for cancellation before each item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.ObjectShopper.ApiRepository;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Workers;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Workers.EventArgs;
using BRINENOR.EngineComponents.ObjectShopper.Enumerations;
using BRINENOR.EngineComponents.Skyfish;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Workers.Concrete
{
    internal class ImageWorker : BaseWorker
    {
        #region Members

        #region Private
        /// <summary>
        /// After construction exactly one of _imageFolder and _apiWrapper is non-null; DoWork uses
        /// that to pick the source and later to choose how previews are filled.
        /// </summary>
        private DirectoryInfo _imageFolder;
        private Wrapper _apiWrapper;
        private int _apiFolderId;
        private string _apiImageSize;
        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Accepts only a DirectoryInfo or an ImageWorkerParam; any other type throws
        /// ArgumentException, and so does null, since both is checks are false for it.
        /// </summary>
        public ImageWorker(object imageFolderObj, IEnumerable<BaseData> favorites, MultipageArgs paramMultipage)
            : base(favorites, paramMultipage)
        {
            if (imageFolderObj is DirectoryInfo)
            {
                _imageFolder = (DirectoryInfo)imageFolderObj;
                _apiWrapper = null;
                _apiImageSize = string.Empty;
            }
            else if (imageFolderObj is ImageWorkerParam)
            {
                var param = imageFolderObj as ImageWorkerParam;
                _imageFolder = null;
                _apiWrapper = (Wrapper)param.Wrapper;
                _apiFolderId = param.FolderId;
                _apiImageSize = param.ImageSize;
            }
            else
                throw new ArgumentException("Type not accepted.", "imageFolderObj");
        }

        #endregion

        #region Methods

        #region Overrides
        protected override void DoWork(AsyncOperation asyncOperation, WorkerAsyncContext asyncContext, out bool cancelled)
        {
            cancelled = false;

            IEnumerable<ImageFileInfo> imageFileInfos = new List<ImageFileInfo>();

            if (_imageFolder != null)
            {
                // GetFiles with no arguments returns only the folder's own files, not those in
                // subfolders, and the attribute mask test drops hidden files.
                imageFileInfos = ImageFileInfo.GetFrom(
                                                    _imageFolder.GetFiles()
                                                    .Where(f => f.IsImage() && !((f.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden))
                                    );
            }

            if (_apiWrapper != null)
            {
                imageFileInfos = ImageFileInfo.GetFrom(
                                                    _apiWrapper.CacheGetFolderFiles(_apiFolderId),
                                                    _apiImageSize
                                    );
            }

            foreach (ImageFileInfo imageFileInfo in imageFileInfos)
            {
                if (asyncContext.IsCancelling)
                {
                    cancelled = true;
                    return;
                }

                // The counter is advanced before the page checks, so it is the 1-based index of
                // the item at hand: with PageSize 10 on page 2, items 1 to 10 are skipped, items
                // 11 to 20 are published and item 21 ends the loop.
                multiPage.AddItemIdx();

                if (multiPage.IsPageFull)
                    break;

                if (!multiPage.IsItemOnPage)
                    continue;

                string previewFile = string.Empty;
                ImageFavorite image = new ImageFavorite()
                {
                    Source = imageFileInfo.LocalSourcePath,
                    Identifier = imageFileInfo.Identifier,
                    Title = imageFileInfo.Title,
                    MetaTags = imageFileInfo.Keywords,
                    Filename = imageFileInfo.Filename
                };

                // Folder images use their download URI as preview and read their own metadata;
                // repository images instead get their repository path and folder id.
                if (_apiWrapper == null)
                {
                    previewFile = imageFileInfo.DownloadSourceUri;
                    image.SetMetadata();
                }
                else
                {
                    // When previews are hidden previewFile stays empty, and because Source is then
                    // overwritten with it, the image's Source is empty too.
                    if (BRINENOR.EngineComponents.Configurations.Enums.ShopperType.ApiRepository.IsPreviewShowing())
                    {
                        previewFile = _apiWrapper.ImageDownloadPath(imageFileInfo);
                    }

                    image.Source = previewFile;
                    image.RepositoryFilePath = _apiWrapper.GetFileRepositoryPath(imageFileInfo.Identifier);
                    image.FolderId = imageFileInfo.FolderId;

                }

                // PreviewState is Default only when the preview and the zoom bar are both switched
                // off in the configuration; otherwise NotInTheCache is reported.
                WorkerProgressArgs progress = new WorkerProgressArgs()
                {
                    Data = image,
                    ShopperType = BRINENOR.EngineComponents.Configurations.Enums.ShopperType.ApiRepository,
                    IsFavorite = IsFavorite(image.Identifier, image.Id),
                    PreviewFile = previewFile,
                    PreviewState = !ShopperType.ApiRepository.IsPreviewShowing() &&
                                    !Config.CurrentConfig<bool>(ShopperType.ApiRepository, "ShowZoomBarControl")
                                    ? PreviewState.Default
                                    : PreviewState.NotInTheCache
                };

                PublishProgress(progress, asyncOperation);
            }

        }

        #endregion

        #endregion
    }
}
