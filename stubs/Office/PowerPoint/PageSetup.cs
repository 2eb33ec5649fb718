// Stand-in for Office's PowerPoint interop interface PageSetup: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("999F3EFF-5FC2-4FC0-9118-60CA94B4870F")]
    public partial interface PageSetup
    {
        float SlideWidth { get; set; }
        float SlideHeight { get; set; }
        PpSlideSizeType SlideSize { get; set; }
        MsoOrientation SlideOrientation { get; set; }
        int FirstSlideNumber { get; set; }
        MsoOrientation NotesOrientation { get; set; }
    }
}
