// Stand-in for Office's PowerPoint interop interface Master: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("FE1C649D-BC2E-4422-B6DA-F2F708114E02")]
    public partial interface Master
    {
        string Name { get; set; }
        Design Design { get; }
        CustomLayouts CustomLayouts { get; }
        HeadersFooters HeadersFooters { get; }
        ColorScheme ColorScheme { get; set; }
        Shapes Shapes { get; }
    }
}
