// Stand-in for the headers and footers of a slide or master.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class HeadersFootersClass : HeadersFooters
    {
        public MsoTriState DisplayOnTitleSlide { get; set; } = MsoTriState.msoTrue;
        public HeaderFooter SlideNumber { get; } = new HeaderFooterClass();
        public HeaderFooter Footer { get; } = new HeaderFooterClass();
        public HeaderFooter DateAndTime { get; } = new HeaderFooterClass();
        public HeaderFooter Header { get; } = new HeaderFooterClass();
    }
}
