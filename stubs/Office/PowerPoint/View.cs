// Stand-in for Office's PowerPoint interop interface View: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("8A8E0502-B576-4FE9-AFA6-B86335336A4E")]
    public partial interface View
    {
        object Slide { get; set; }
        PpViewType Type { get; }
        int Zoom { get; set; }
        void GotoSlide(int Index);
        MsoTriState ZoomToFit { get; set; }
    }
}
