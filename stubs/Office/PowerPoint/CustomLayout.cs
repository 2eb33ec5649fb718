// Stand-in for Office's PowerPoint interop interface CustomLayout: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("1D06CCE9-720C-4D0F-9B29-F95FCAABB9A2")]
    public partial interface CustomLayout
    {
        string Name { get; set; }
        int Index { get; }
        Shapes Shapes { get; }
    }
}
