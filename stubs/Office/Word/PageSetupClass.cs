// Stand-in for a document's page setup (points; A4 portrait with one-inch margins by default). As in Word, the
// paper size is told by the page's size, and setting it or the orientation resizes the page.
using System;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public class PageSetupClass : PageSetup
    {
        /// <summary>The named paper sizes, portrait (points).</summary>
        private static readonly Tuple<WdPaperSize, float, float>[] Papers =
        {
            Tuple.Create(WdPaperSize.wdPaperLetter, 612f, 792f), Tuple.Create(WdPaperSize.wdPaperLegal, 612f, 1008f),
            Tuple.Create(WdPaperSize.wdPaperExecutive, 522f, 756f), Tuple.Create(WdPaperSize.wdPaper11x17, 792f, 1224f),
            Tuple.Create(WdPaperSize.wdPaperA3, 841.9f, 1190.55f), Tuple.Create(WdPaperSize.wdPaperA4, 595.3f, 841.9f),
            Tuple.Create(WdPaperSize.wdPaperA5, 419.55f, 595.3f), Tuple.Create(WdPaperSize.wdPaperB4, 728.5f, 1031.8f),
            Tuple.Create(WdPaperSize.wdPaperB5, 515.9f, 728.5f), Tuple.Create(WdPaperSize.wdPaperEnvelope10, 297f, 684f),
            Tuple.Create(WdPaperSize.wdPaperEnvelopeMonarch, 279f, 540f)
        };

        private WdOrientation _orientation = WdOrientation.wdOrientPortrait;

        public float PageWidth { get; set; } = 595.3f;
        public float PageHeight { get; set; } = 841.9f;
        public float LeftMargin { get; set; } = 72;
        public float RightMargin { get; set; } = 72;
        public float TopMargin { get; set; } = 72;
        public float BottomMargin { get; set; } = 72;

        /// <summary>Turning the page swaps its width and height.</summary>
        public WdOrientation Orientation
        {
            get => _orientation;
            set
            {
                if (value != _orientation) { var width = PageWidth; PageWidth = PageHeight; PageHeight = width; }
                _orientation = value;
            }
        }

        public WdPaperSize PaperSize
        {
            get
            {
                var paper = Papers.FirstOrDefault(p => Math.Abs(p.Item2 - Math.Min(PageWidth, PageHeight)) < 1 && Math.Abs(p.Item3 - Math.Max(PageWidth, PageHeight)) < 1);
                return paper?.Item1 ?? WdPaperSize.wdPaperCustom;
            }
            set
            {
                var paper = Papers.FirstOrDefault(p => p.Item1 == value);
                if (paper == null) return;
                var portrait = _orientation == WdOrientation.wdOrientPortrait;
                PageWidth = portrait ? paper.Item2 : paper.Item3;
                PageHeight = portrait ? paper.Item3 : paper.Item2;
            }
        }
    }
}
