/*
 * Moves PowerPoint's active window to the slide chosen through NavigationOptions and returns
 * whether it navigated. An out-of-range index is clamped to the last slide. When the presentation
 * has no slides, it can re-attach the add-in's open/close event handlers instead.
 */
using BRINENOR.EngineComponents.Configurations.Models;

namespace BRINENOR.Addins.PresentationEngine.Extensions
{
    public static class ApplicationBehaviourExtensions
    {
        /// <summary>
        /// Moves the active view to the specified slide.
        /// </summary>
        public static bool NavigateToSlide(this Microsoft.Office.Interop.PowerPoint.Application application, NavigationOptions options)
        {
            bool result = false;
            if (options != null)
            {
                // Only overwrites the shared setting when the caller gave a value; null leaves it
                // as it is.
                if (options.KeepPresentationEventsCurrentState.HasValue)
                {
                    Settings.Instance.KeepPresentationOpenCloseEventCurrentState = options.KeepPresentationEventsCurrentState.Value;
                }

                int slideCount = application.ActivePresentation.Slides.Count;
                // With 5 slides, SlideIndex 3 gives 3, while 0 or 12 gives 5; an empty
                // presentation gives 0.
                int targetIndex = options.SlideIndex > 0 && options.SlideIndex <= slideCount ?
                    options.SlideIndex : slideCount;

                // targetIndex is 0 only when the presentation has no slides.
                if (targetIndex > 0)
                {
                    Globals.ThisAddIn.Application.ActiveWindow.View.GotoSlide(targetIndex);
                    result = true;
                }
                else if (options.ExecuteAttachEventsOnFailure)
                {
                    // Reached on an empty presentation when ExecuteAttachEventsOnFailure is true,
                    // which is the constructor default; the result stays false.
                    Globals.ThisAddIn.AttachOpenCloseEvent();
                }
            }
            return result;
        }
    }
}
