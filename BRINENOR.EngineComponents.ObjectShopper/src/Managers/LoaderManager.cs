/*
 * Fills a container control with item controls produced by a background worker, for slides,
 * documents or images. A start method cancels any running load, sizes the multipage arguments and
 * the progress bar to the expected item count, replaces the worker and starts it. Each progress
 * report adds one item control through WithInvoke, lets subscribers attach handlers through
 * AssignHandlers, and shows either a thumbnail or an icon. On completion, items are sorted; if
 * some previews could not be attached and the shopper type shows previews, GeneratorManager is
 * asked to build them from the same parser and multipage settings.
 */
using System;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;

using NLog;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.Configurations.Extensions;

using BRINENOR.EngineComponents.OpenXML.Factory;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.ObjectShopper.ApiRepository;
using BRINENOR.EngineComponents.ObjectShopper.Forms;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Workers;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Workers.EventArgs;
using BRINENOR.EngineComponents.ObjectShopper.Enumerations;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.Common;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions;

namespace BRINENOR.EngineComponents.ObjectShopper.Managers
{
    public class LoaderManager
    {
        #region Members

        public delegate void AssignHandlersDelegate(object sender, ItemControl itemControl);
        public event AssignHandlersDelegate AssignHandlers;

        private ShopperType shopperType;
        private Control containerControl;
        private BaseWorker baseWorker;
        private ProgressManager progressManager;
        private GeneratorManager generatorManager;
        private IParser<BaseData> parser;
        private RepositoryItem repository;

        /// <summary>
        /// Replaced on each start; when none is given, an all-in-one-page setting is used.
        /// </summary>
        private MultipageArgs multipage;

        private static Logger logger = LogManager.GetCurrentClassLogger();

        #endregion

        #region Ctor

        public LoaderManager(ShopperType shopperType, Control containerControl, ProgressManager progressManager, GeneratorManager generatorManager, MultipageArgs multipage = null)
        {
            this.shopperType = shopperType;
            this.containerControl = containerControl;
            this.progressManager = progressManager;
            this.generatorManager = generatorManager;
            this.multipage = multipage;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Ensures multipage is never null after a start, since both start methods set TotalItems
        /// on it.
        /// </summary>
        private void InitMultipage(MultipageArgs argsMultipage)
        {
            multipage = argsMultipage;
            if (null == multipage)
            {
                multipage = MultipageArgs.InitAllInOnePage();
            }
        }

        public void StartLoading(IParser<BaseData> parser, IEnumerable<BaseData> favorites, RepositoryItem repository, MultipageArgs argsMultipage = null)
        {
            // Any previous load is cancelled first so its items do not mix with the new set.
            CancelLoading();

            this.parser = parser;

            // A null repository keeps the previous one, which the progress handler passes to each
            // new item.
            if (null != repository)
            {
                this.repository = repository;
            }

            // With no parser nothing loads, but the previous load has still been cancelled.
            if (null == parser)
                return;

            InitMultipage(argsMultipage);
            multipage.TotalItems = parser.MetaData.Count;

            if (progressManager != null)
            {
                progressManager.Init(parser.MetaData.Count);
            }

            // The old worker's handlers are removed before replacing it so late events from it no
            // longer add items or close progress.
            if (baseWorker != null)
            {
                baseWorker.ProgressChanged -= baseWorker_ProgressChanged;
                baseWorker.Completed -= baseWorker_Completed;
            }

            baseWorker = WorkerFactory.CreateWorker(parser, favorites: favorites, multipage: multipage);

            baseWorker.ProgressChanged += baseWorker_ProgressChanged;
            baseWorker.Completed += baseWorker_Completed;

            baseWorker.Start();
        }

        /// <summary>
        /// The folder string is a numeric folder id when the repository's API is valid, or a local
        /// directory path otherwise.
        /// </summary>
        public void StartImageLoading(string imagefolder, IEnumerable<BaseData> favorites, RepositoryItem repository, MultipageArgs argsMultipage = null)
        {
            CancelLoading();

            this.repository = repository;

            int count = 0;
            int folderId = 0;

            DirectoryInfo folderInfo = null;

            // Runs before the empty-folder check, so the multipage arguments are reset even when
            // nothing loads.
            InitMultipage(argsMultipage);

            if (string.IsNullOrEmpty(imagefolder))
                return;

            if(repository.ItemApi.IsValid)
            {
                // A non-numeric folder leaves folderId at 0, which is then looked up like any
                // other id.
                int.TryParse(imagefolder, out folderId);

                try
                {
                    // A missing folder id or an API error is logged and ends the load without
                    // starting a worker.
                    count = ((Skyfish.Wrapper)repository.ItemApi.Wrapper).FoldersDictionary[folderId].FilesCount;
                }
                catch (Exception ex)
                {
                    logger.LogExceptionTrace(ex);
                    return;
                }
            }
            else
            {
                try
                {
                    folderInfo = new DirectoryInfo(imagefolder);
                    // Counts only visible image files, so the progress total matches what the
                    // worker is expected to report.
                    count = folderInfo.GetFiles().Where(f => f.IsImage() && !f.Attributes.HasFlag(FileAttributes.Hidden)).Count();
                }
                catch (Exception ex)
                {
                    logger.LogExceptionTrace(ex);
                    return;
                }
            }

            multipage.TotalItems = count;

            if (progressManager != null)
            {
                progressManager.Init(count);
            }

            if (baseWorker != null)
            {
                baseWorker.ProgressChanged -= baseWorker_ProgressChanged;
                baseWorker.Completed -= baseWorker_Completed;
            }

            // The worker receives either the API wrapper with folder id and thumbnail size, or the
            // DirectoryInfo of the local folder.
            baseWorker = WorkerFactory.CreateWorker(null, repository.ItemApi.IsValid ? (object)new ImageWorkerParam { Wrapper = repository.ItemApi.Wrapper, FolderId = folderId, ImageSize = repository.ItemApi.ImageThumbnailSize } : folderInfo, favorites: favorites, multipage: multipage);

            baseWorker.ProgressChanged += baseWorker_ProgressChanged;
            baseWorker.Completed += baseWorker_Completed;

            baseWorker.Start();
        }

        /// <summary>
        /// Progress is closed even when no worker exists yet, so the bar never stays open after a
        /// cancel.
        /// </summary>
        public void CancelLoading()
        {
            if (progressManager != null)
            {
                progressManager.PublishComplete();
            }

            if (baseWorker == null)
                return;

            baseWorker.Cancel();
        }

        /// <summary>
        /// The thumbnail is the preview divided by the type's shrink factor with integer division;
        /// for example, 800x600 with a factor of 4 becomes 200x150. Failures are logged and the
        /// item keeps no image.
        /// </summary>
        private void AttachImage(ItemControl itemControl, string previewFile)
        {
            if (string.IsNullOrWhiteSpace(previewFile))
                return;

            try
            {
                int shrinkFactor = itemControl.ShopperType.ShrinkFactor();

                // The source image is disposed once the thumbnail has been made, so the preview
                // file is not held open.
                using (var img = Image.FromFile(previewFile))
                {
                    itemControl.Image = img.GetThumbnailImage(img.Width / shrinkFactor, img.Height / shrinkFactor, null, IntPtr.Zero);
                    itemControl.HasImage = true;
                    itemControl.ScaleValue = Configurations.Models.Settings.Instance.ScaleValue;

                    // Image items take their size from the thumbnail rather than a fixed layout
                    // size.
                    if (itemControl.ShopperType == ShopperType.Image)
                    {
                        itemControl.CustomSize = itemControl.Image.Size;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }
        }

        #region EventHandlers

        private void baseWorker_ProgressChanged(object sender, WorkerProgressArgs progressArgs)
        {
            // Progress advances for every report, including those that carry no data.
            if (progressManager != null)
            {
                progressManager.PublishProgress();
            }

            if (progressArgs == null || progressArgs.Data == null)
                return;

            ItemControl item = null;
            // Types other than these three produce no item, and the report is ignored after
            // progress is counted.
            switch (progressArgs.ShopperType)
            {
                case ShopperType.Slides:
                    item = containerControl.WithInvoke(() => containerControl.Controls.AddSlideItem(progressArgs.Data as SlideData, repository, 0));
                    break;
                case ShopperType.Documents:
                    item = containerControl.WithInvoke(() => containerControl.Controls.AddDocumentItem(progressArgs.Data as DocumentData, repository, 0));
                    break;
                case ShopperType.Image:
                    item = containerControl.WithInvoke(() => containerControl.Controls.AddImageItem(progressArgs.Data as ImageFavorite, repository, 0));
                    break;
            }

            if (item == null)
                return;

            // Handlers are attached before Favorited is set and the image is shown, so subscribers
            // can react to those changes.
            OnAssignHandlers(item);
            item.Favorited = progressArgs.IsFavorite;

            switch (progressArgs.PreviewState)
            {
                case PreviewState.Preview:
                    item.WithInvoke(() => AttachImage(item, progressArgs.PreviewFile));
                    break;
                case PreviewState.Icon:
                    item.WithInvoke(() => item.ShowIcon(Configurations.Models.Settings.Instance.ScaleValue));
                    break;
            }

            item.WithInvoke(() => item.Refresh());
        }

        /// <summary>
        /// Sorts after every load, including cancelled ones, then decides whether preview
        /// generation is needed.
        /// </summary>
        private void baseWorker_Completed(object sender, CompletedWorkerArgs completedArgs)
        {
            if (progressManager != null)
            {
                progressManager.PublishComplete();
            }

            multipage.UpdateUI();

            switch (shopperType)
            {
                case ShopperType.Documents:
                case ShopperType.Image:
                    // Items from an API repository keep their arrival order; local items are
                    // sorted by title.
                    if (!repository.IsApi)
                    {
                        containerControl.WithInvoke(() => containerControl.Controls.SortByTitle());
                    }

                    break;
                case ShopperType.Slides:
                    containerControl.WithInvoke(() => containerControl.Controls.SortByIndex());
                    break;
            }

            // Preview generation runs only for a finished load with at least one failed preview,
            // and only for types that show previews.
            if (completedArgs.Cancelled || completedArgs.FailedAttachements == 0) return;
            if (!shopperType.IsPreviewShowing()) return;
            if (generatorManager != null)
            {
                if (progressManager != null)
                {
                    // Progress is reset to the parser's item count because generation reports per
                    // item again after loading completed.
                    progressManager.Init(parser.MetaData.Count);
                }

                // Passing the parser lets GeneratorManager skip its own parse and cache step, so
                // the null parent is not used.
                generatorManager.StartPreviewGenerator(parser, null, multipage);
            }
        }

        private void OnAssignHandlers(ItemControl item)
        {
            if (AssignHandlers != null)
            {
                AssignHandlers(this, item);
            }
        }

        #endregion

        #endregion
    }
}
