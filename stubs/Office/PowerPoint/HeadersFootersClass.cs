// Stand-in for the slide number, footer and date of a slide or master.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class HeadersFootersClass : HeadersFooters
    {
        public HeaderFooter SlideNumber { get; } = new HeaderFooterClass();
        public HeaderFooter Footer { get; } = new HeaderFooterClass();
        public HeaderFooter DateAndTime { get; } = new HeaderFooterClass();
        public MsoTriState DisplayOnTitleSlide { get; set; } = MsoTriState.msoTrue;
    }
}
