// Stand-in for Office's PowerPoint interop interface HeadersFooters: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("9EDF7E09-1145-4733-9DA4-40A5A861790C")]
    public partial interface HeadersFooters
    {
        MsoTriState DisplayOnTitleSlide { get; set; }
        HeaderFooter SlideNumber { get; }
        HeaderFooter Footer { get; }
        HeaderFooter DateAndTime { get; }
        HeaderFooter Header { get; }
    }
}
