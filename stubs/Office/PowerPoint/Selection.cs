// Stand-in for Office's PowerPoint interop interface Selection: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("33EDEF38-42ED-43FB-8D9C-FD32B0E98003")]
    public partial interface Selection
    {
        PpSelectionType Type { get; }
        SlideRange SlideRange { get; }
        ShapeRange ShapeRange { get; }
        TextRange TextRange { get; }
        void Unselect();
    }
}
