/*
 * Private helpers for the slide update workflow. They delete slides by id, turn a slide id into
 * its 1-based index, and show the message at the end of an update. A class-wide logger records
 * lookup failures. A shared PPUpdateType default selects a cache update that does not keep source
 * formatting.
 */
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Managers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRINENOR.Addins.PresentationEngine.Extensions
{
    public static partial class UpdateExtensions
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// One static instance is shared by every caller, so changing its fields changes it for all
        /// later readers.
        /// </summary>
        private static PPUpdateType resultUpdateType = new PPUpdateType()
        {
            UpdatetType = BRINENOR.EngineComponents.Configurations.Enums.UpdateType.Cache,
            KeepSourceFormated = false
        };

        /// <summary>
        /// Deletes slides according to their ids.
        /// </summary>
        /// <param name="presentation">Extension method from presentation object</param>
        /// <param name="slideIds">Collection of slide ids</param>
        private static void DeleteSlides(this Microsoft.Office.Interop.PowerPoint.Presentation presentation,
            IEnumerable<int> slideIds)
        {
            // A null presentation is a no-op. Ids are resolved lazily, one at a time, just before
            // each delete, so lookups use stable slide ids rather than indexes that shift as
            // slides are removed.
            if (presentation == null) return;
            foreach (var slide in slideIds.Select(slideId => presentation.Slides.FindBySlideID(slideId)))
            {
                // Each slide found by FindBySlideID is passed to DeleteSlide one at a time.
                DeleteSlide(presentation, slide);
            }
        }

        /// <summary>
        /// Gets the index of a slide according to its id.
        /// </summary>
        /// <param name="presentation">Extension method from presentation object</param>
        /// <param name="slideId">Id of the slide whose index is looked up.</param>
        private static int GetSlideIndexById(this Microsoft.Office.Interop.PowerPoint.Presentation presentation, 
            int slideId)
        {
            Microsoft.Office.Interop.PowerPoint.Slide result = null;
            // A failed lookup is logged and swallowed instead of being propagated, leaving result
            // null.
            try
            {
                result = presentation.Slides.FindBySlideID(slideId);
            }
            catch (Exception ex)
            {
                Logger.LogExceptionTrace(ex);
            }
            // Returns 0 when the slide was not found, since real slide indexes start at 1, for
            // example a slide id not in the presentation gives 0.
            return result == null ? 0 : result.SlideIndex;
        }

        /// <summary>
        /// Picks one of three messages, where updated takes priority over empty.
        /// </summary>
        private static void ShowUpdateStatus(bool updated, bool empty)
        {
            if (updated)
            {
                ExceptionManager.ShowInformation(Language.CurrentLanguage(
                    ShopperType.PresentationEngine, @"CMDialogs_UpdateCompleted"));
            }
            else if (empty)
            {
                ExceptionManager.ShowWarning(Language.CurrentLanguage(
                    ShopperType.PresentationEngine, @"CMDialogs_UpdateControlNone"));
                // Only the empty case also disables the update command on the ribbon.
                Globals.ThisAddIn.CurrentRibbon.EnableUpdate = false;
            }
            else
            {
                // Shown when the update was neither successful nor empty.
                ExceptionManager.ShowInformation(Language.CurrentLanguage(
                    ShopperType.PresentationEngine, @"CMDialogs_UpdateNone"));
            }
        }
    }
}
