// Stand-in for Office's PowerPoint interop interface Design: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("B219A06A-0074-41CC-8D81-51A588BA320B")]
    public partial interface Design
    {
        string Name { get; set; }
        int Index { get; }
        Master SlideMaster { get; }
        void Delete();
    }
}
