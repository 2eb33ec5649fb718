// Stand-in for a presentation's page setup (points; 16:9 screen by default).
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class PageSetupClass : PageSetup
    {
        public float SlideWidth { get; set; } = 960;
        public float SlideHeight { get; set; } = 540;
        public PpSlideSizeType SlideSize { get; set; } = PpSlideSizeType.ppSlideSizeOnScreen16x9;
        public int FirstSlideNumber { get; set; } = 1;
        public MsoOrientation NotesOrientation { get; set; } = MsoOrientation.msoOrientationVertical;

        /// <summary>Follows the slide size; turning the slides swaps their width and height.</summary>
        public MsoOrientation SlideOrientation
        {
            get => SlideWidth >= SlideHeight ? MsoOrientation.msoOrientationHorizontal : MsoOrientation.msoOrientationVertical;
            set
            {
                if (value == SlideOrientation) return;
                var width = SlideWidth;
                SlideWidth = SlideHeight;
                SlideHeight = width;
            }
        }
    }
}
