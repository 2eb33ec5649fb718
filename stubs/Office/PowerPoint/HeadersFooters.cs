// Stand-in for Office's PowerPoint interop interface HeadersFooters: the members the add-ins call.
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("9AE4C8B2-321C-40B5-81EF-B92C695B25C8")]
    public partial interface HeadersFooters
    {
        HeaderFooter SlideNumber { get; }
        HeaderFooter Footer { get; }
        HeaderFooter DateAndTime { get; }
        MsoTriState DisplayOnTitleSlide { get; set; }
    }
}
