// Stand-in for a document's page setup (points; A4 portrait with one-inch margins by default).
namespace Microsoft.Office.Interop.Word
{
    public class PageSetupClass : PageSetup
    {
        public float PageWidth { get; set; } = 595.3f;
        public float PageHeight { get; set; } = 841.9f;
        public float LeftMargin { get; set; } = 72;
        public float RightMargin { get; set; } = 72;
        public float TopMargin { get; set; } = 72;
        public float BottomMargin { get; set; } = 72;
        public WdOrientation Orientation { get; set; } = WdOrientation.wdOrientPortrait;
        public WdPaperSize PaperSize { get; set; } = WdPaperSize.wdPaperA4;
    }
}
