// Stand-in for Office's Word interop interface PageSetup: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("FAA91205-E229-4349-ADA5-42A3F9193519")]
    public partial interface PageSetup
    {
        float PageWidth { get; set; }
        float PageHeight { get; set; }
        float LeftMargin { get; set; }
        float RightMargin { get; set; }
        float TopMargin { get; set; }
        float BottomMargin { get; set; }
        WdOrientation Orientation { get; set; }
        WdPaperSize PaperSize { get; set; }
    }
}
