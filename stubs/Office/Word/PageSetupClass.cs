// Stand-in for a document's page setup in points (A4 portrait with 2.5 cm margins by default); orientation follows the page size.

namespace Microsoft.Office.Interop.Word
{
    public class PageSetupClass : PageSetup
    {
        public float PageWidth { get; set; } = 595.3f;
        public float PageHeight { get; set; } = 841.9f;
        public float LeftMargin { get; set; } = 70.85f;
        public float RightMargin { get; set; } = 70.85f;
        public float TopMargin { get; set; } = 70.85f;
        public float BottomMargin { get; set; } = 56.7f;
        public WdPaperSize PaperSize { get; set; } = WdPaperSize.wdPaperA4;

        public WdOrientation Orientation
        {
            get => PageWidth > PageHeight ? WdOrientation.wdOrientLandscape : WdOrientation.wdOrientPortrait;
            set
            {
                if (value == Orientation) return;
                var width = PageWidth;
                PageWidth = PageHeight;
                PageHeight = width;
            }
        }
    }
}
