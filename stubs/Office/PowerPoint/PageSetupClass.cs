// Stand-in for a presentation's page setup (points; 16:9 screen by default).
namespace Microsoft.Office.Interop.PowerPoint
{
    public class PageSetupClass : PageSetup
    {
        public float SlideWidth { get; set; } = 960;
        public float SlideHeight { get; set; } = 540;
        /// <summary>
        /// Unlike PowerPoint, setting this leaves SlideWidth and SlideHeight unchanged.
        /// </summary>
        public PpSlideSizeType SlideSize { get; set; } = PpSlideSizeType.ppSlideSizeOnScreen16x9;
        public Microsoft.Office.Core.MsoOrientation SlideOrientation { get; set; } = Microsoft.Office.Core.MsoOrientation.msoOrientationHorizontal;
        public Microsoft.Office.Core.MsoOrientation NotesOrientation { get; set; } = Microsoft.Office.Core.MsoOrientation.msoOrientationVertical;
        public int FirstSlideNumber { get; set; } = 1;
    }
}
