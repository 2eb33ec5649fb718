using BRINENOR.Addins.PresentationEngine.Extensions;

namespace BRINENOR.Addins.PresentationEngine.Extensions
{
    public class NavigationOptions
    {
        /// <summary>
        /// 1-based slide index: Cardinal number
        /// </summary>
        public int SlideIndex { get; set; }
        /// <summary>
        /// True if current state should be preserved
        /// False if open close event should be canceled
        /// </summary>
        public bool? KeepPresentationEventsCurrentState { get; set; }
        /// <summary>
        /// If enabled, the open/close events are attached when no slide can be navigated to
        /// </summary>
        public bool ExecuteAttachEventsOnFailure { get; set; }
        /// <summary>
        /// Defaults leave the stored event setting untouched and reattach open/close events when
        /// navigation finds no slide.
        /// </summary>
        public NavigationOptions()
        {
            // Null means NavigateToSlide does not write the setting at all.
            KeepPresentationEventsCurrentState = null;
            ExecuteAttachEventsOnFailure = true;
        }
    }
}
