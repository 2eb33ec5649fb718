/*
 * Renders preview images of PowerPoint slides or Word documents into a cache on a background
 * thread, then reports each finished image and the end of the run back on the caller's context.
 * StartAsync and StartAsyncForEntity queue Generate or GenerateForEntity as asynchronous
 * delegates, and the configured Office application selects the slide path or the Word path. Each
 * path checks the shared WorkerAsyncContext for cancellation between items and reuses cached
 * images newer than their source. Each image is reported through FireProgressChangedCallback, and
 * the completion callbacks clear the busy state under the shared lock. ProgressChanged and
 * Completed are raised only when a live Parent control was supplied.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.IO;
using System.Windows.Forms;
using NLog;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations;
using BRINENOR.EngineComponents.Configurations.Application.Business;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Constants;
using BRINENOR.EngineComponents.ObjectShopper.Delegates;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Workers;
using BRINENOR.EngineComponents.ObjectShopper.Extensions;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.Common;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.WordExtensions;
using BRINENOR.EngineComponents.ObjectShopper.Managers;
using BRINENOR.EngineComponents.ObjectShopper.Models;
using BRINENOR.EngineComponents.VSTOContrib.Extensions;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
using Slide = Microsoft.Office.Interop.PowerPoint.Slide;
using Slides = Microsoft.Office.Interop.PowerPoint.Slides;
using Word = Microsoft.Office.Interop.Word;

namespace BRINENOR.EngineComponents.ObjectShopper.Business
{
    /// <summary>
    /// Handles the generation of the preview.
    /// </summary>
    public class PreviewGenerator
    {
        #region Constructors

        /// <summary>
        /// Leaves Parent and resolutionData null. ResolutionData must be set before a slide preview
        /// runs, because GenerateSlides reads its fields without a null check.
        /// </summary>
        public PreviewGenerator(ShopperType shopperType)
        {
            this.shopperType = shopperType;
        }

        /// <summary>
        /// With a Parent, progress and completion events are posted back to the caller; without one
        /// they are never raised.
        /// </summary>
        public PreviewGenerator(Control parent, ShopperType shopperType) : this(shopperType)
        {
            Parent = parent;
        }

        /// <summary>
        /// Stores the resolution at construction, which the slide path needs, but leaves Parent
        /// null, so no events reach listeners.
        /// </summary>
        public PreviewGenerator(ShopperType shopperType, ResolutionData resolutionData)
        {
            this.shopperType = shopperType;
            this.resolutionData = resolutionData;
        }

        /// <summary>
        /// The constructor combination that both enables events and supplies a resolution.
        /// </summary>
        public PreviewGenerator(Control parent, ShopperType shopperType, ResolutionData resolutionData) : this(shopperType, resolutionData)
        {
            Parent = parent;
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Raised once per run through AsyncOperation.PostOperationCompleted, with Cancelled taken
        /// from the generator's out parameter and Error always null.
        /// </summary>
        public event AsyncCompletedEventHandler Completed;

        /// <summary>
        /// Raised once per image, with the cache path of the preview, whether that image was
        /// freshly exported or reused from cache.
        /// </summary>
        public event EventHandler<PreviewProgressEventArgs> ProgressChanged;

        #endregion Events

        #region Public Properties

        /// <summary>
        /// Item that will receive a cross-thread call.
        /// </summary>
        public Control Parent { get; private set; }

        /// <summary>
        /// Size and aspect ratio that shall be applied to every preview that will be generated.
        /// </summary>
        public ResolutionData ResolutionData
        {
            get
            {
                return resolutionData;
            }
            set
            {
                resolutionData = value;
            }
        }

        /// <summary>
        /// Specifies whether this instance is still busy generating one or more previews.
        /// </summary>
        public bool IsBusy
        {
            // Reflects the shared flag that completion callbacks clear only after every started
            // run has ended.
            get
            {
                return isRunning;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Asynchorously generates a preview for the given source file and multipage context.
        /// </summary>
        /// <param name="sourceFile">The source file that has to be previewed.</param>
        /// <param name="multipage">The multipage-context including paging and screen-layout-related information.</param>
        public void StartAsync(string sourceFile, MultipageArgs multipage = null)
        {
            // The delegate is invoked with BeginInvoke so Generate runs on a thread-pool thread,
            // and its out parameter is collected later by EndInvoke in CompletedCallback.
            PreviewGeneratorDelegate preview = Generate;
            AsyncCallback callback = CompletedCallback;
            lock (sync)
            {
                // A busy generator is only logged; the new run still starts alongside the old one.
                if (isRunning)
                {
                    LoggerX.LogDebugX(logger, "The current image operation is busy.");
                }
                // Captures the caller's synchronization context, so progress and completion posts
                // later land on that thread, for example the UI thread.
                AsyncOperation asyncOperation = AsyncOperationManager.CreateOperation(null);
                // Each start replaces the shared context, so CancelAsync afterwards reaches only
                // the newest run; earlier runs keep their own context object passed to them here.
                asyncContext = new WorkerAsyncContext();
                // The AsyncOperation is passed both as an argument and as the async state, so
                // CompletedCallback can read it back from IAsyncResult.AsyncState.
                var asyncResult = preview.BeginInvoke(sourceFile, asyncOperation, asyncContext, multipage, out bool completedSynchronously, callback, asyncOperation);
                // Counting runs lets the completion callback clear isRunning only when the last
                // one finishes, e.g. two starts give runs 2, the first finish leaves 1 and stays
                // busy.
                runs++;
                isRunning = true;
            }
        }

        /// <summary>
        /// Asynchronously generates a preview for the given source file and multipage context.
        /// </summary>
        /// <param name="sourceFile">The source file that has to be previewed.</param>
        /// <param name="slideIds">The slide IDs specifying for which slides the previews shall be rendered.</param>
        /// <remarks>Applies for PowerPoint documents only.</remarks>
        public void StartAsyncForEntity(string sourceFile, IEnumerable<int> slideIds = null)
        {
            // For example, slideIds {256, 257} logs "Id: 256, 257"; a null list adds nothing.
            LoggerX.LogDebugX(logger, "Preview starting: " + sourceFile + (slideIds != null ? " Id: " + string.Join(", ", slideIds) : ""));
            PreviewGeneratorForEntityDelegate preview = GenerateForEntity;
            AsyncCallback callback = CompletedCallbackForEntity;
            lock (sync)
            {
                if (isRunning)
                {
                    LoggerX.LogDebugX(logger, "The current image operation is busy.");
                }
                AsyncOperation asyncOperation = AsyncOperationManager.CreateOperation(null);
                asyncContext = new WorkerAsyncContext();
                // Same flow as StartAsync, but the completion goes to CompletedCallbackForEntity,
                // which casts to the entity delegate type.
                var asyncResult = preview.BeginInvoke(sourceFile, slideIds, asyncOperation, asyncContext, out bool completedSynchronously, callback, asyncOperation);
                runs++;
                isRunning = true;
            }
        }

        /// <summary>
        /// Cancels the generation of the previews.
        /// </summary>
        public void CancelAsync()
        {
            // Only flags the context; the workers see IsCancelling at their next check and stop,
            // so cancellation is cooperative. It does nothing when no run has set a context or
            // after the last run cleared it.
            lock (sync)
            {
                asyncContext?.Cancel();
            }
        }

        #region For Events

        #endregion For Events

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Called on the captured context via AsyncOperation.Post; derived classes can override to
        /// intercept progress.
        /// </summary>
        protected virtual void OnProgressChanged(PreviewProgressEventArgs eventArgs)
        {
            ProgressChanged?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Called via PostOperationCompleted, which also ends the AsyncOperation.
        /// </summary>
        protected virtual void OnCompleted(AsyncCompletedEventArgs eventArgs)
        {
            Completed?.Invoke(this, eventArgs);
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Synchronously generates a preview.
        /// </summary>
        /// <param name="sourceFile">The given source file to preview.</param>
        private void Generate(string sourceFile, AsyncOperation asyncOperation, WorkerAsyncContext asyncContext, MultipageArgs multipage, out bool cancelled)
        {
            // A null or empty path returns at once as not cancelled, yet the completion callback
            // still fires and raises Completed.
            cancelled = false;
            if (string.IsNullOrEmpty(sourceFile)) return;

            // The first lambda walks PowerPoint slides and the second the Word repository;
            // ApplyActionForResult on the configured Office application receives both and its bool
            // result becomes the cancelled flag.
            cancelled = Settings.Instance.OfficeApplication.ApplyActionForResult(() => GenerateSlides(sourceFile, asyncOperation, asyncContext, multipage: multipage), () => GenerateDocumentRepository(sourceFile, asyncOperation, asyncContext, multipage));

        }

        /// <summary>
        /// Synchronously generates a preview.
        /// </summary>
        /// <param name="sourceFile">The given source file to preview.</param>
        /// <param name="slideIds">The slide ids to process.</param>
        private void GenerateForEntity(string sourceFile, IEnumerable<int> slideIds, AsyncOperation asyncOperation, WorkerAsyncContext asyncContext, out bool cancelled)
        {
            // Same guard as Generate: an empty path ends the run as completed and not cancelled.
            cancelled = false;
            if (string.IsNullOrEmpty(sourceFile)) return;

            // Slide IDs restrict the PowerPoint path; the Word path handles just the single file
            // via GenerateDocumentEntity.
            cancelled = Settings.Instance.OfficeApplication.ApplyActionForResult(() => GenerateSlides(sourceFile, asyncOperation, asyncContext, slideIds), () => GenerateDocumentEntity(sourceFile, asyncOperation, asyncContext));
        }

        /// <summary>
        /// Iterating Slides in the active Presentation.
        /// </summary>
        /// <param name="slideIds">The slide ids.</param>
        private bool GenerateSlides(string sourceFile, AsyncOperation asyncOperation, WorkerAsyncContext asyncContext, IEnumerable<int> slideIds = null, MultipageArgs multipage = null)
        {
            // Check if operation has been cancelled
            if (asyncContext.IsCancelling) return true;

            // Determine resolution based on AspectRatio, DownloadDefinition and optionally Size arguments
            Resolution resolution = ImageResolutionExtension.GetResolution(resolutionData.AspectRatio, resolutionData.Quality, resolutionData.Orientation, resolutionData.Size);
            bool cancelled = false;

            // Without paging arguments, every slide is treated as on the one page, so none is
            // skipped by paging.
            if (null == multipage)
            {
                multipage = MultipageArgs.InitAllInOnePage();
            }

            try
            {
                // The flag is raised around the open call and dropped once the presentation is
                // obtained, then raised again only during each export.
                Settings.Instance.IsGeneratorRunning = true;

                using (ComObjectWrapper<Presentation> comPresentation = (Settings.Instance.Application as Application).OpenPresentation(sourceFile).WithComCleanup())
                {
                    Settings.Instance.IsGeneratorRunning = false;

                    if (comPresentation.Resource == null) return false;

                    // Resets the item counter so the paging window is measured from the first
                    // slide of this presentation.
                    multipage.ResetCnt();

                    using (ComObjectWrapper<Slides> comSlides = comPresentation.Resource.Slides.WithComCleanup())
                    {
                        if (comSlides.Resource == null) return false;

                        // PowerPoint automation collections are 1-based...
                        for (int i = 1; i <= comSlides.Resource.Count; i++)
                        {
                            using (ComObjectWrapper<Slide> comSlide = comSlides.Resource[i].WithComCleanup())
                            {
                                // Check if operation has been cancelled
                                if (asyncContext.IsCancelling)
                                {
                                    // Stops at the slide after the cancel request; slides already
                                    // exported stay in cache and the result reports cancelled.
                                    cancelled = true;
                                    break;
                                }

                                if (comSlide.Resource == null) continue;

                                // The index advances for every non-null slide before the slideIds
                                // filter, so page positions count all slides, not just the
                                // requested ones.
                                multipage.AddItemIdx();
                                if (!multipage.IsItemOnPage) continue;

                                int entityId = comSlide.Resource.SlideID;
                                // SlideID is PowerPoint's stable slide identifier, not the 1-based
                                // position i, so callers filter by ID; a null list keeps all
                                // slides.
                                if (slideIds != null && !slideIds.Contains(entityId)) continue;

                                // The slide ID becomes part of the cache key, so each slide of one
                                // file maps to its own image path in the chosen format.
                                CacheItem cacheItem = MappingManager.AddCacheItem(Settings.Instance.CurrentCache, sourceFile, resolution.FileFormat, entityId.ToString());
                                // The cache exists and is newer than the source.
                                if (cacheItem.MapPath.IsNewerThan(sourceFile))
                                {
                                    // A cached image that is still fresh is reported as if it were
                                    // new, so listeners receive one progress event per slide
                                    // either way.
                                    FireProgressChangedCallback(cacheItem.MapPath, asyncOperation);
                                    continue;
                                }

                                Settings.Instance.IsGeneratorRunning = true;
                                // The message filter is registered only while the slide exports
                                // and revoked right after, bracketing the COM export call.
                                MessageFilter.Register();

                                try
                                {
                                    // Alter existing cache.
                                    if (File.Exists(cacheItem.MapPath))
                                    {
                                        // The stale image is deleted first so the export writes a
                                        // new file instead of meeting an existing one.
                                        File.Delete(cacheItem.MapPath);
                                    }
                                    // Exports at the resolution's pixel width and height in its
                                    // file format, which was resolved once from the aspect ratio,
                                    // quality, orientation and size before the loop.
                                    comSlide.Resource.Export(cacheItem.MapPath, resolution.FileFormat,
                                        resolution.Size.Width, resolution.Size.Height);
                                }
                                catch (Exception e)
                                {
                                    // A failed export is logged and the loop goes on; progress is
                                    // still fired for that path even though the file may not
                                    // exist.
                                    logger.LogExceptionTrace(e);
                                }

                                MessageFilter.Revoke();
                                Settings.Instance.IsGeneratorRunning = false;

                                FireProgressChangedCallback(cacheItem.MapPath, asyncOperation);
                            }
                        }

                    }
                }
                
            }
            catch (Exception e)
            {
                // Any COM failure while opening or iterating ends the walk and is logged,
                // returning the cancelled state reached so far.
                logger.LogExceptionTrace(e);
            }

            (Settings.Instance.Application as Application).ClosePresentation(sourceFile);
            // The presentation is closed after the try even when an exception was logged, and the
            // result tells the completion callback whether the walk stopped on cancellation.
            return cancelled;
        }
        
        /// <summary>
        /// Iterating Slides of the presentation opened in a new PowerPoint instance.
        /// </summary>
        /// <param name="slideIds">The slide ids.</param>
        private bool GenerateSlides_InNewApplication(string sourceFile, AsyncOperation asyncOperation, WorkerAsyncContext asyncContext, IEnumerable<int> slideIds = null, MultipageArgs multipage = null)
        {
            // Check if operation has been cancelled
            if (asyncContext.IsCancelling) return true;

            // Determine resolution based on AspectRatio, DownloadDefinition and optionally Size arguments
            Resolution resolution = ImageResolutionExtension.GetResolution(resolutionData.AspectRatio, resolutionData.Quality, resolutionData.Orientation, resolutionData.Size);
            bool cancelled = false;

            if (null == multipage)
            {
                multipage = MultipageArgs.InitAllInOnePage();
            }

            try
            {
                Settings.Instance.IsGeneratorRunning = true;

                // Starts a separate PowerPoint instance for this walk, so the user's running
                // application is not used; the wrapper releases it when the block ends.
                using (ComObjectWrapper<Application> application = new Application().WithComCleanup())
                {
                    if (application.Resource == null) return false;

                    // The open goes through the timeout variant, and the slide loop below matches
                    // GenerateSlides step for step, including paging, ID filter and cache reuse.
                    using (ComObjectWrapper<Presentation> comPresentation = application.Resource.OpenPresentationWithTimeout(sourceFile).WithComCleanup())
                    {
                        Settings.Instance.IsGeneratorRunning = false;

                        if (comPresentation.Resource == null) return false;

                        multipage.ResetCnt();

                        using (ComObjectWrapper<Slides> comSlides = comPresentation.Resource.Slides.WithComCleanup())
                        {
                            if (comSlides.Resource == null) return false;

                            // PowerPoint automation collections are 1-based...
                            for (int i = 1; i <= comSlides.Resource.Count; i++)
                            {
                                using (ComObjectWrapper<Slide> comSlide = comSlides.Resource[i].WithComCleanup())
                                {
                                    // Check if operation has been cancelled
                                    if (asyncContext.IsCancelling)
                                    {
                                        cancelled = true;
                                        break;
                                    }

                                    if (comSlide.Resource == null) continue;

                                    multipage.AddItemIdx();
                                    if (!multipage.IsItemOnPage) continue;

                                    int entityId = comSlide.Resource.SlideID;
                                    if (slideIds != null && !slideIds.Contains(entityId)) continue;

                                    CacheItem cacheItem = MappingManager.AddCacheItem(Settings.Instance.CurrentCache, sourceFile, resolution.FileFormat, entityId.ToString());
                                    // The cache exists and is newer than the source.
                                    if (cacheItem.MapPath.IsNewerThan(sourceFile))
                                    {
                                        FireProgressChangedCallback(cacheItem.MapPath, asyncOperation);
                                        continue;
                                    }

                                    Settings.Instance.IsGeneratorRunning = true;
                                    MessageFilter.Register();

                                    try
                                    {
                                        // Alter existing cache.
                                        if (File.Exists(cacheItem.MapPath))
                                        {
                                            File.Delete(cacheItem.MapPath);
                                        }
                                        comSlide.Resource.Export(cacheItem.MapPath, resolution.FileFormat,
                                            resolution.Size.Width, resolution.Size.Height);
                                    }
                                    catch (Exception e)
                                    {
                                        logger.LogExceptionTrace(e);
                                    }

                                    MessageFilter.Revoke();
                                    Settings.Instance.IsGeneratorRunning = false;

                                    FireProgressChangedCallback(cacheItem.MapPath, asyncOperation);
                                }
                            }

                        }
                    }

                    // Closes the presentation on the private instance before that instance is
                    // released.
                    application.Resource.ClosePresentation(sourceFile);
                }
            }
            catch (Exception e)
            {
                logger.LogExceptionTrace(e);
            }

            return cancelled;
        }

        /// <summary>
        /// Iterating files in the current document repository.
        /// </summary>
        private bool GenerateDocumentRepository(string sourceFile, AsyncOperation asyncOperation, WorkerAsyncContext asyncContext, MultipageArgs multipage)
        {
            // Check if operation has been cancelled
            if (asyncContext.IsCancelling) return true;

            // The source path is turned into a directory, and every document file in it is
            // previewed; without a directory nothing is done and the run is not cancelled.
            DirectoryInfo directoryInfo = sourceFile.ToDirectory();
            if (directoryInfo == null) return false;

            bool cancelled = false;
            if (null == multipage)
            {
                multipage = MultipageArgs.InitAllInOnePage();
            }

            try
            {
                // Reuses the Word application held in Settings rather than starting a new one.
                Word.Application application = Settings.Instance.Application as Word.Application;
                using (ComObjectWrapper<Word.Documents> comDocuments = application.Documents.WithComCleanup())
                {
                    multipage.ResetCnt();

                    // Only files that pass IsDocument are counted toward paging, so other files in
                    // the folder do not shift page positions.
                    foreach (FileInfo file in directoryInfo.GetFiles().Where((file) => file.IsDocument()))
                    {
                        // Check if operation has been cancelled
                        if (asyncContext.IsCancelling)
                        {
                            cancelled = true;
                            break;
                        }

                        multipage.AddItemIdx();
                        if (!multipage.IsItemOnPage) continue;

                        // The document path alone keys the cache, and Word previews are always
                        // PNG.
                        CacheItem cacheItem = MappingManager.AddCacheItem(Settings.Instance.CurrentCache, file.FullName, FileFormat.PNG);
                        // The cache exists and is newer than the source.
                        if (cacheItem.MapPath.IsNewerThan(file.FullName))
                        {
                            // The XML file in the cache folder is named by the source's
                            // identifier; a fresh image that is not newer than this XML is
                            // reported, and one newer than it is skipped silently.
                            string xmlPath = Settings.Instance.CurrentCache.CachePath + "\\" + sourceFile.GetIdentifier() + ".xml";
                            if (!cacheItem.MapPath.IsNewerThan(xmlPath))
                            {
                                FireProgressChangedCallback(cacheItem.MapPath, asyncOperation);
                            }

                            // Either way a cache hit skips Word entirely.
                            continue;
                        }

                        Settings.Instance.IsGeneratorRunning = true;
                        try
                        {
                            // Set by OpenDocument to say whether this code opened the document, so
                            // a document the user already had open is not closed under them.
                            bool openedByShopper;
                            using (
                                ComObjectWrapper<Word.Document> comDocument =
                                    application.OpenDocument(file.FullName, out openedByShopper).WithComCleanup())
                            {
                                if (null != comDocument.Resource)
                                {
                                    TryGenerateDocumentImage(comDocument.Resource, cacheItem, asyncOperation);

                                    if (openedByShopper) application.CloseDocument(comDocument.Resource);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // An open failure is logged with the file path and the loop moves on
                            // to the next document.
                            logger.LogExceptionTrace(e, "Document Open Exception " + file.FullName);
                        }
                        Settings.Instance.IsGeneratorRunning = false;
                    }
                }
            }
            catch (Exception e)
            {
                logger.LogExceptionTrace(e);
            }

            return cancelled;
        }

        /// <summary>
        /// Generates the image of the given document and reports the progress.
        /// </summary>
        private void TryGenerateDocumentImage(Word.Document comDocument, CacheItem cacheItem, AsyncOperation asyncOperation)
        {
            // Generate an image of the first page only.
            try
            {
                // Progress is fired only after the image was saved, so a failed render produces no
                // event for that file.
                GenerateDocumentImage(comDocument, cacheItem.MapPath);
                LoggerX.LogDebugX(logger, "TryGenerateDocumentImage - Document generated for : " + Path.GetFileNameWithoutExtension(cacheItem.SourceFile));
                FireProgressChangedCallback(cacheItem.MapPath, asyncOperation);
            }
            catch (Exception e)
            {
                // Rendering errors are swallowed here, so one bad document never aborts the
                // repository walk.
                logger.LogExceptionTrace(e);
            }
        }

        /// <summary>
        /// same with GenerateDocumentRepository but for a single document with cache validation check. 
        /// </summary>
        private bool GenerateDocumentEntity(string sourceFile, AsyncOperation asyncOperation, WorkerAsyncContext asyncContext)
        {
            // Check if operation has been cancelled
            if (asyncContext.IsCancelling) return true;

            try
            {
                // Same key as the repository path, so both paths share cached images for a
                // document.
                CacheItem cacheItem = MappingManager.AddCacheItem(Settings.Instance.CurrentCache, sourceFile, FileFormat.PNG);
                // The cache exists and is newer than the source.
                if (cacheItem.MapPath.IsNewerThan(sourceFile))
                {
                    // A fresh cache returns without any progress event, unlike the repository
                    // path, so listeners see only Completed.
                    return false;
                }

                // Opens the single document in the shared Word instance and closes it afterwards
                // only if this code opened it.
                Word.Application application = Settings.Instance.Application as Word.Application;
                using (ComObjectWrapper<Word.Documents> comDocuments = application.Documents.WithComCleanup())
                {

                    try
                    {
                        Settings.Instance.IsGeneratorRunning = true;

                        bool openedByShopper;
                        using (
                            ComObjectWrapper<Word.Document> comDocument =
                                application.OpenDocument(sourceFile, out openedByShopper).WithComCleanup())
                        {
                            if (null != comDocument.Resource)
                            {
                                TryGenerateDocumentImage(comDocument.Resource, cacheItem, asyncOperation);

                                if (openedByShopper) application.CloseDocument(comDocument.Resource);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        logger.LogExceptionTrace(e);
                    }
                    Settings.Instance.IsGeneratorRunning = false;

                }
            }
            catch (Exception e)
            {
                logger.LogExceptionTrace(e);
            }

            // Apart from the early cancel check, this path always reports not cancelled, even when
            // an error was logged.
            return false;
        }

        /// <summary>
        /// Generate an image for the current Word Document page 1.
        /// </summary>
        private void GenerateDocumentImage(Word.Document document, string mapPath)
        {
            // Page size and margins are in points; margins are checked so a value outside the page
            // width falls back to 72 points.
            using (var pageSetup = document.PageSetup.WithComCleanup())
            {
                float pageWidth = pageSetup.Resource.PageWidth;
                float pageHeight = pageSetup.Resource.PageHeight;
                float marginRight = this.GetValidData(pageSetup.Resource.RightMargin, pageSetup.Resource.PageWidth);
                float marginLeft = this.GetValidData(pageSetup.Resource.LeftMargin, pageSetup.Resource.PageWidth);

                Word.Document doc = document;
                using (var range = doc.Range(System.Reflection.Missing.Value, System.Reflection.Missing.Value).WithComCleanup())
                {
                    using (var comRange = range.Resource.FormattedText.WithComCleanup())
                    {
                        // EnhMetaFileBits returns the formatted range as enhanced-metafile bytes,
                        // which ImageConverter turns into an Image.
                        byte[] bytes = (byte[])comRange.Resource.EnhMetaFileBits;
                        var imageConverter = new System.Drawing.ImageConverter();
                        using (Image image = (Image)imageConverter.ConvertFrom(bytes))
                        {
                            // Text width in pixels, e.g. a 612 pt page with 72 pt margins gives
                            // (612 - 144) * 96 / 72 = 624 px.
                            float scaledWidth = this.ToPixels(pageWidth - marginLeft - marginRight);
                            // Scales each margin into the metafile's pixel space, e.g. 96 px *
                            // 1248 / 624 = 192 for an image 1248 wide.
                            float offsetLeft = this.ToPixels(marginLeft) * image.Width / scaledWidth;
                            float offsetRight = this.ToPixels(marginRight) * image.Width / scaledWidth;
                            // Adds both margins back around the text width and shrinks by
                            // DocumentConstants.ScaleFactor, e.g. (1248 + 192 + 192) /
                            // ScaleFactor.
                            float width = (image.Width + offsetLeft + offsetRight) / DocumentConstants.ScaleFactor;
                            // Height follows the page's aspect ratio, e.g. 816 / 1056 for a 612 by
                            // 792 pt page, so height = width / ratio.
                            float ratio = this.ToPixels(pageWidth) / this.ToPixels(pageHeight);
                            float height = width / ratio;
                            // Width and height are truncated to whole pixels for the bitmap.
                            using (var bitmap = new Bitmap((int)width, (int)height))
                            {
                                using (Graphics graphics = Graphics.FromImage(bitmap))
                                {
                                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                                    graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                                    graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                                    // The text image is drawn inset by the scaled offsets and
                                    // shrunk by the same ScaleFactor, leaving the margin area
                                    // blank around it.
                                    Rectangle destinationRect = new Rectangle(
                                        (int)(offsetLeft / DocumentConstants.ScaleFactor),
                                        (int)(offsetRight / DocumentConstants.ScaleFactor),
                                        (int)(image.Width / DocumentConstants.ScaleFactor),
                                        (int)(image.Height / DocumentConstants.ScaleFactor));
                                    graphics.DrawImage(image, destinationRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);

                                    // Saved as PNG at the cache path, overwriting whatever file is
                                    // there.
                                    bitmap.Save(mapPath, System.Drawing.Imaging.ImageFormat.Png);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get valid data for pagesetup property.
        /// </summary>
        private float GetValidData(float value, float target)
        {
            // Accepts a margin only if 0 <= value < page width and the width is positive, e.g. -5
            // or 700 on a 612 pt page yields 72.
            return (value >= 0f && value < target && target > 0f) ? value : 72;
        }

        /// <summary>
        /// Convert point to pixel using dpi=96.
        /// </summary>
        private float ToPixels(float points)
        {
            // 72 points make one inch, so 72 pt becomes 96 px and 612 pt becomes 816 px.
            return points * 96f / 72f;
        }

        private void FireProgressChangedCallback(string previewFile, AsyncOperation asyncOperation)
        {
            // Without a live Parent the event is dropped, so generators built without a control
            // raise no progress.
            if (Parent != null && !Parent.IsDisposed)
            {
                var progressChangedEventArgs = new PreviewProgressEventArgs(previewFile, null);
                // Post runs OnProgressChanged on the context captured at start and does not
                // complete the operation, so it can be called once per image.
                asyncOperation.Post((e) => OnProgressChanged((PreviewProgressEventArgs)e), progressChangedEventArgs);
            }
        }

        private void CompletedCallback(IAsyncResult asyncResult)
        {
            // The delegate is recovered from the remoting AsyncResult because BeginInvoke was
            // called on a local variable.
            PreviewGeneratorDelegate preview = (PreviewGeneratorDelegate)((AsyncResult)asyncResult).AsyncDelegate;
            AsyncOperation asyncOperation = (AsyncOperation)asyncResult.AsyncState;
            // EndInvoke yields the worker's cancelled flag and rethrows any exception escaping the
            // worker on this thread-pool thread.
            preview.EndInvoke(out bool cancelled, asyncResult);
            lock (sync)
            {
                // Only the last run still busy clears the state, so an earlier run that ends
                // first leaves the newer run busy and cancellable.
                if (--runs == 0)
                {
                    isRunning = false;
                    asyncContext = null;
                }
            }

            // Only the Parent check gates the completion event; the runs counter does not, so each
            // finished run posts its own Completed.
            if (Parent != null && !Parent.IsDisposed)
            {
                var completedEventArgs = new AsyncCompletedEventArgs(null, cancelled, null);
                // PostOperationCompleted marks the AsyncOperation finished, so no more posts may
                // follow for this run.
                asyncOperation.PostOperationCompleted((e) => OnCompleted((AsyncCompletedEventArgs)e), completedEventArgs);
            }
        }

        private void CompletedCallbackForEntity(IAsyncResult asyncResult)
        {
            // Mirrors CompletedCallback but casts to the entity delegate, which must match the
            // type passed to BeginInvoke.
            PreviewGeneratorForEntityDelegate preview = (PreviewGeneratorForEntityDelegate)((AsyncResult)asyncResult).AsyncDelegate;
            AsyncOperation asyncOperation = (AsyncOperation)asyncResult.AsyncState;
            preview.EndInvoke(out bool cancelled, asyncResult);
            lock (sync)
            {
                // Same last-run rule as CompletedCallback, sharing the runs counter, so mixed
                // StartAsync and StartAsyncForEntity runs are counted together.
                if (--runs == 0)
                {
                    isRunning = false;
                    asyncContext = null;
                }
            }

            if (Parent != null && !Parent.IsDisposed)
            {
                var completedEventArgs = new AsyncCompletedEventArgs(null, cancelled, null);
                asyncOperation.PostOperationCompleted((e) => OnCompleted((AsyncCompletedEventArgs)e), completedEventArgs);
            }
        }

        #endregion Private Methods

        #region Private Variables

        /// <summary>
        /// Guards isRunning, runs and asyncContext between the starting thread, CancelAsync and the
        /// thread-pool completion callbacks.
        /// </summary>
        private readonly object sync = new object();

        private ShopperType shopperType;

        /// <summary>
        /// Read by the slide paths at the start of each walk, so a new value takes effect from the
        /// next run.
        /// </summary>
        private ResolutionData resolutionData;

        /// <summary>
        /// Holds the context of the newest run only; set at each start and cleared when the last
        /// run finishes.
        /// </summary>
        private WorkerAsyncContext asyncContext = null;

        /// <summary>
        /// Written only under sync. It is true from StartAsync until the completion callback of
        /// the last run still busy.
        /// </summary>
        private bool isRunning = false;

        /// <summary>
        /// Runs started and not yet completed; written only under sync.
        /// </summary>
        private int runs;

        #endregion

        #region Private Delegates

        // Handles the syncrhonous generation of a single preview.
        private delegate void PreviewGeneratorDelegate(string sourceFile, AsyncOperation asyncOperation, WorkerAsyncContext asyncContext, MultipageArgs multipage, out bool cancelled);

        // Handles the syncrhonous generation of a single preview for an entity.
        private delegate void PreviewGeneratorForEntityDelegate(string sourceFile, IEnumerable<int> slideIds, AsyncOperation asyncOperation, WorkerAsyncContext asyncContext, out bool cancelled);

        #endregion

        #region Logging

        // Static logger instance.
        private static Logger logger = LogManager.GetCurrentClassLogger();

        #endregion
    }
}
