using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Actions;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Models;
using BRINENOR.EngineComponents.ObjectShopper.Engine.PowerPointExt;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.Common;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions;
using BRINENOR.EngineComponents.ObjectShopper.Managers;
using BRINENOR.EngineComponents.OpenXML.PowerPoint;
using BRINENOR.EngineComponents.UserInterface.Dialogs;

namespace BRINENOR.Addins.PresentationEngine.Extensions
{
    /// <summary>
    /// Linked slides (a GuidProperty tag naming a custom property with the source presentation,
    /// the source slide's id and its checksum when inserted): a slide whose source has changed since
    /// is offered for update, and a slide can be reverted to its source.
    /// </summary>
    public static partial class UpdateExtensions
    {
        /// <summary>
        /// Deletes the slide with its link. A null slide is a no-op.
        /// </summary>
        public static void DeleteSlide(Presentation presentation, Slide slide)
        {
            if (slide == null) return;
            presentation.DeleteSourceProperty(slide);
            slide.Delete();
        }

        /// <summary>
        /// Asks for each linked slide whose source slide changed or is gone what to do: update it
        /// (with the source's or this presentation's formatting), skip, unlink or delete it; the
        /// "all" answers hold for the slides after it.
        /// </summary>
        public static void CheckForUpdates(this Presentation presentation)
        {
            bool updated = false;
            bool empty = true;
            var slidesToDelete = new List<int>();
            resultUpdateType = new PPUpdateType { UpdatetType = UpdateType.Cache, KeepSourceFormated = false };

            var linkedSlideIds = presentation.Slides.Cast<Slide>()
                .Where(slide => !string.IsNullOrEmpty(slide.Tags["GuidProperty"]))
                .Select(slide => slide.SlideID).ToList();

            using (var slideAction = new SlideAction(presentation))
            {
                foreach (var slideId in linkedSlideIds)
                {
                    var slideIndex = presentation.GetSlideIndexById(slideId);
                    if (slideIndex == 0) continue;

                    var slide = presentation.Slides[slideIndex];
                    var property = GetSourceProperty(presentation, slide);
                    if (property == null) continue;
                    empty = false;

                    var source = FindSourceSlide(property);
                    if (source != null && source.Checksum == property.CheckSum) continue;

                    if (resultUpdateType.UpdatetType != UpdateType.AllSlide &&
                        resultUpdateType.UpdatetType != UpdateType.NoToAll &&
                        resultUpdateType.UpdatetType != UpdateType.DeleteAllUnlinked)
                    {
                        Globals.ThisAddIn.Application.ActiveWindow.View.GotoSlide(slideIndex);
                        resultUpdateType = UpdateSlideDialogBox.ShowBox(slide.SlideTitle());
                    }

                    switch (resultUpdateType.UpdatetType)
                    {
                        case UpdateType.SingleSlide:
                        case UpdateType.AllSlide:
                            if (source != null && ReplaceSlide(presentation, slideAction, slide, property, source, resultUpdateType.KeepSourceFormated))
                                updated = true;
                            break;

                        case UpdateType.Unlink:
                            presentation.DeleteSourceProperty(slide);
                            break;

                        case UpdateType.Delete:
                        case UpdateType.DeleteAllUnlinked:
                            slidesToDelete.Add(slideId);
                            break;
                    }
                }
            }

            presentation.DeleteSlides(slidesToDelete);
            ShowUpdateStatus(updated, empty);
        }

        /// <summary>
        /// Puts the source slide back in place of each selected linked slide, keeping the
        /// formatting choice it was inserted with.
        /// </summary>
        public static void RevertToOriginal(this Presentation presentation)
        {
            var slideRange = Globals.ThisAddIn.Application.GetSelectedSlideRange();
            if (slideRange == null) return;

            using (var slideAction = new SlideAction(presentation))
            {
                foreach (var slide in slideRange.Cast<Slide>().ToList())
                {
                    var property = GetSourceProperty(presentation, slide);
                    if (property == null) continue;

                    var source = FindSourceSlide(property);
                    if (source == null)
                    {
                        ExceptionManager.ShowWarning(Language.CurrentLanguage(
                            ShopperType.PresentationEngine, @"CMDialogs_UpdateAssociate"));
                        continue;
                    }

                    ReplaceSlide(presentation, slideAction, slide, property, source,
                        !string.IsNullOrEmpty(slide.Tags["KeepSourceFormatting"]));
                }
            }
        }

        private static PowerPointProperty GetSourceProperty(Presentation presentation, Slide slide)
        {
            var value = presentation.GetCustomData(slide.Tags["GuidProperty"]);
            return value == null ? null : value.ToString().ConvertToPowerPointProperty();
        }

        /// <summary>
        /// The source slide as its presentation holds it now (its position and checksum); null when
        /// the file or the slide is gone.
        /// </summary>
        private static SlidePair FindSourceSlide(PowerPointProperty property)
        {
            if (string.IsNullOrEmpty(property.Presentation) || !System.IO.File.Exists(property.Presentation))
                return null;

            var slideIndex = property.Presentation.GetSlideIdList().IndexOf(property.SourceSlideID) + 1;
            return slideIndex == 0
                ? null
                : new SlidePair(slideIndex, property.Presentation.SlideChecksum(property.SourceSlideID), property.Presentation);
        }

        /// <summary>
        /// Inserts the source slide, linked again, where the slide stands, then deletes the slide.
        /// </summary>
        private static bool ReplaceSlide(Presentation presentation, SlideAction slideAction, Slide slide,
            PowerPointProperty property, SlidePair source, bool keepSourceFormatting)
        {
            var inserted = slideAction.Insert(property.Presentation, new ActionOptions
            {
                SourceIndex = source.Index,
                DestinationIndex = slide.SlideIndex,
                InsertType = InsertType.KeepLink,
                KeepSourceFormatting = keepSourceFormatting,
                Checksum = source.Checksum
            });

            if (inserted == null) return false;
            if (keepSourceFormatting)
                inserted.AddKeepSourceFormattingTag();

            DeleteSlide(presentation, slide);
            return true;
        }
    }
}
