// Stand-in for a slide master: its headers and footers, its layouts (one blank layout) and its colour scheme.

namespace Microsoft.Office.Interop.PowerPoint
{
    public class MasterClass : Master
    {
        public HeadersFooters HeadersFooters { get; } = new HeadersFootersClass();
        public CustomLayouts CustomLayouts { get; } = new CustomLayoutsClass();
        public ColorScheme ColorScheme { get; set; } = new ColorSchemeClass();
    }
}
