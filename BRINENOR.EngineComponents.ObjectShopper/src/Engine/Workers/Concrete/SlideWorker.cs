/*
 * Walks the parser's slide metadata, publishes a progress report for each slide on the current
 * page, and maps each slide to a preview file in the current cache. It counts slides whose cached
 * preview is missing or older than the source. When the loop ends it hands that count back through
 * the shared WorkerAsyncContext.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Workers.EventArgs;
using BRINENOR.EngineComponents.ObjectShopper.Enumerations;
using BRINENOR.EngineComponents.OpenXML.Factory;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Workers;
using BRINENOR.EngineComponents.ObjectShopper.Managers;
using BRINENOR.EngineComponents.ObjectShopper.Models;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.Common;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Workers.Concrete
{
    internal class SlideWorker : BaseWorker
    {
        #region Members

        #region Private
        private IParser<BaseData> parser;
        #endregion

        #endregion

        #region Constructors
        public SlideWorker(IParser<BaseData> parser, IEnumerable<BaseData> favorites, MultipageArgs paramMultipage)
            : base(favorites, paramMultipage)
        {
            this.parser = parser;
        }
        #endregion

        #region Methods
        #region Overrides
        protected override void DoWork(AsyncOperation asyncOperation, WorkerAsyncContext asyncContext, out bool cancelled)
        {
            cancelled = false;

            int FailedAttachements = 0;

            // foreach casts each MetaData entry to SlideData, so an entry of another type throws
            // InvalidCastException.
            foreach (SlideData data in parser.MetaData)
            {
                if (asyncContext.IsCancelling)
                {
                    cancelled = true;
                    // A cancelled run reports no failed attachments, matching what
                    // WorkerAsyncContext.Cancel stores.
                    asyncContext.FailedAttachements = 0;
                    return;
                }

                multiPage.AddItemIdx();

                // Breaking on a full page still reaches the final assignment of the count, unlike
                // cancellation, which returns before it.
                if (multiPage.IsPageFull)
                    break;

                if (!multiPage.IsItemOnPage)
                    continue;

                WorkerProgressArgs progress = new WorkerProgressArgs();
                progress.Data = data;

                progress.ShopperType = ShopperType.ObjectShopper;
                progress.IsFavorite = IsFavorite(data.Identifier, data.Id);

                // The resolution's file format and the slide Id, as text, are passed to
                // AddCacheItem for the current cache; the returned MapPath becomes the preview
                // path whether or not that file exists yet.
                var imageResolution = data.AspectRatio.GetResolution(data.Quality, data.Orientation, new System.Drawing.Size(data.Width, data.Height));
                CacheItem cacheSourceFile = MappingManager.AddCacheItem(Settings.Instance.CurrentCache, data.Source, imageResolution.FileFormat, data.Id.ToString());

                progress.PreviewFile = cacheSourceFile.MapPath;
                if (File.Exists(cacheSourceFile.MapPath))
                {
                    progress.PreviewState = !BRINENOR.EngineComponents.Configurations.Enums.ShopperType.ObjectShopper.IsPreviewShowing() &&
                                    !Config.CurrentConfig<bool>(ShopperType.ObjectShopper, "ShowZoomBarControl")
                                    ? PreviewState.Default
                                    : PreviewState.NotInTheCache; // to force preview-attachement

                    // A cached file older than its source file counts as a failed attachment even
                    // though it exists.
                    if (cacheSourceFile.SourceFile.IsNewerThan(cacheSourceFile.MapPath))
                        FailedAttachements++;
                }
                else
                {
                    // With no cached file, Icon is set only when preview and zoom bar are both
                    // off; otherwise PreviewState keeps the value of a new WorkerProgressArgs, and
                    // the slide counts as failed in both cases.
                    if (!BRINENOR.EngineComponents.Configurations.Enums.ShopperType.ObjectShopper.IsPreviewShowing() &&
                                                !Config.CurrentConfig<bool>(ShopperType.ObjectShopper, "ShowZoomBarControl"))
                    {
                        progress.PreviewState = PreviewState.Icon;
                    }
                    FailedAttachements++;
                }

                PublishProgress(progress, asyncOperation);
            }
            asyncContext.FailedAttachements = FailedAttachements;
        }
        #endregion
        #endregion
    }
}
