/*
 * Walks the parser's metadata as document items. Each item on the current page is reported as a
 * progress event with its cache preview path, favorite flag and preview state. A preview counts as
 * a failed attachment when its cached PNG is missing or older than the source, and the total is
 * stored on the async context when the loop ends.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.ObjectShopper.Enumerations;
using BRINENOR.EngineComponents.ObjectShopper.Managers;
using BRINENOR.EngineComponents.ObjectShopper.Models;
using BRINENOR.EngineComponents.OpenXML.Factory;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Workers.Concrete
{
    internal class DocumentWorker : BaseWorker
    {
        #region Properties

        private IParser<BaseData> parser;

        #endregion Properties

        #region Constructors

        public DocumentWorker(IParser<BaseData> parser, IEnumerable<BaseData> favorites, MultipageArgs paramMultipage)
            : base(favorites, paramMultipage)
        {
            this.parser = parser;
        }

        #endregion Constructors

        #region Base Worker Members

        /// <summary>
        /// Each element is cast to DocumentData, so an element of any other type throws and reaches
        /// Completed as the error.
        /// </summary>
        protected override void DoWork(AsyncOperation asyncOperation, WorkerAsyncContext asyncContext, out bool cancelled)
        {
            cancelled = false;
            var nFailedAttachment = 0;
            foreach (DocumentData data in parser.MetaData)
            {
                // Cancelling stops before the current item and reports zero failed attachments.
                if (asyncContext.IsCancelling)
                {
                    cancelled = true;
                    asyncContext.FailedAttachements = 0;
                    return;
                }
                // The index is advanced before the checks. Once the page is full the loop stops,
                // and items not on the current page are skipped.
                multiPage.AddItemIdx();
                if (multiPage.IsPageFull)
                {
                    break;
                }
                if (!multiPage.IsItemOnPage)
                {
                    continue;
                }
                var eventArg = new WorkerProgressArgs();
                eventArg.Data = data;
                eventArg.ShopperType = ShopperType.Document;
                eventArg.IsFavorite = IsFavorite(data.Identifier, data.Id);
                // AddCacheItem maps the source file to a PNG in the current cache; that path is
                // set on the event even when the file does not exist yet.
                var cacheItem = MappingManager.AddCacheItem(Settings.Instance.CurrentCache, data.Source, FileFormat.PNG);
                eventArg.PreviewFile = cacheItem.MapPath;

                if (File.Exists(cacheItem.MapPath))
                {
                    // With an existing preview, the state is Icon only when previews are not
                    // showing and the zoom bar is off in the Slide settings; otherwise it is
                    // Preview. A source newer than the cached file still counts as failed.
                    eventArg.PreviewState = !ShopperTypeExtensions.IsPreviewShowing(ShopperType.Slide)
                        && !Config.CurrentConfig<bool>(ShopperType.Slide, "ShowZoomBarControl")
                        ? PreviewState.Icon
                        : PreviewState.Preview;
                    if (cacheItem.SourceFile.IsNewerThan(cacheItem.MapPath)) nFailedAttachment++;
                }
                else
                {
                    // Without a cached file, the state is set only in the Icon case and is
                    // otherwise left at the event args default. The item always counts as failed.
                    if (!ShopperTypeExtensions.IsPreviewShowing(ShopperType.Slide)
                        && !Config.CurrentConfig<bool>(ShopperType.Slide, "ShowZoomBarControl"))
                    {
                        eventArg.PreviewState = PreviewState.Icon;
                    }
                    nFailedAttachment++;
                }
                PublishProgress(eventArg, asyncOperation);
            }
            asyncContext.FailedAttachements = nFailedAttachment;
        }

        #endregion Base Worker Members
    }
}
