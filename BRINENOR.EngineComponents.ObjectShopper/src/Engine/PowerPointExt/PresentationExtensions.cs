/*
 * Keeps the custom data entries behind slides' "GuidProperty" tags consistent when slides are
 * copied or entries are removed. DetectDuplicates runs EnsureUnique on one slide or on every
 * slide. In the full pass it also collects all slide GUIDs and passes them to
 * RemoveUnusedProperties. The pairs that call returns are kept in a static dictionary shared
 * across calls and presentations. EnsureUnique later uses that dictionary to write an entry back
 * for a slide whose GUID still refers to it.
 */
using System;
using System.Collections.Generic;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Word;
using System.Windows.Forms;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.Common;
using Microsoft.Office.Core;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

using MessageBoxManager = BRINENOR.EngineComponents.Common.Messages.MessageBoxManager;
using Office = Microsoft.Office.Core;
using BRINENOR.EngineComponents.Configurations.Models;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.PowerPointExt
{
    public static class PresentationExtensions
    {
        /// <summary>
        /// Keyed by GUID string; later removals overwrite earlier values for the same key, and
        /// entries are never cleared here.
        /// </summary>
        private static Dictionary<string, string> removedProperties = new Dictionary<string, string>();

        public static void DetectDuplicates(this Presentation activePresentation, Slide slide = null)
        {
            if (slide != null)
            {
                slide.EnsureUnique(activePresentation);
            }
            else
            {
                var guidPropertyList = new List<string>();
                foreach (Slide activeSlide in activePresentation.Slides)
                {
                    activeSlide.EnsureUnique(activePresentation);
                    // Reads the tag after EnsureUnique, so a slide that was given a new GUID
                    // contributes the new value to the list.
                    if (!string.IsNullOrEmpty(activeSlide.Tags["GuidProperty"]))
                    {
                        guidPropertyList.Add(activeSlide.Tags["GuidProperty"]);
                    }
                }

                var r = activePresentation.RemoveUnusedProperties(guidPropertyList);
                if (r != null)
                {
                    foreach (var pair in r)
                    {
                        removedProperties[pair.Key] = pair.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Null counts as closing, as does a presentation with no saved path whose Saved flag is
        /// true.
        /// </summary>
        public static bool IsClosing(this Presentation presentation)
        {
            return presentation == null || ((string.IsNullOrWhiteSpace(presentation.Path) && presentation.Saved == Office.MsoTriState.msoTrue));
        }

        #region helper
        /// <summary>
        /// Only acts on slides with a non-empty GUID tag. If the stored entry converts to a
        /// property and another slide shares the tag, it copies the entry under a fresh GUID with
        /// DestinationSlideID set to this slide and retags the slide. Otherwise it restores a
        /// removed entry when one is remembered.
        /// </summary>
        private static void EnsureUnique(this Slide slide, Presentation activePresentation)
        {
            if (!string.IsNullOrEmpty(slide.Tags["GuidProperty"]))
            {
                var propertyObject = activePresentation.GetCustomData(slide.Tags["GuidProperty"]);
                var property = propertyObject != null ? propertyObject.ToString().ConvertToPowerPointProperty() : null;

                // In a full pass over two slides with the same tag, the first one reached is
                // retagged and the second then finds no match and keeps the original. With three
                // copies, the first two are retagged.
                if (property != null && slide.IsCopyed(activePresentation))
                {
                    var g = System.Guid.NewGuid();
                    property.DestinationSlideID = slide.SlideID;
                    activePresentation.SetCustomData(g.ToString(), property.ToString());
                    // The old tag is deleted before the new value is added, so the slide ends up
                    // with only the new GUID.
                    slide.Tags.Delete("GuidProperty");
                    slide.Tags.Add("GuidProperty", g.ToString());
                }
                else if (removedProperties.ContainsKey(slide.Tags["GuidProperty"]))
                {
                    activePresentation.SetCustomData(slide.Tags["GuidProperty"], removedProperties[slide.Tags["GuidProperty"]]);
                }
            }
        }

        /// <summary>
        /// Counts as copied when any other slide, identified by a different SlideID, carries an
        /// equal "GuidProperty" tag.
        /// </summary>
        private static bool IsCopyed(this Slide currentSlide, Presentation activePresentation)
        {
            foreach (Slide activeSlide in activePresentation.Slides)
            {
                if (activeSlide.SlideID != currentSlide.SlideID && activeSlide.Tags["GuidProperty"].Equals(currentSlide.Tags["GuidProperty"]))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
