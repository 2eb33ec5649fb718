// Stand-in for Office's PowerPoint interop interface ShapeRange: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("5DC9B78B-147A-4E8D-90B2-F0830C667031")]
    public partial interface ShapeRange : IEnumerable
    {
        int Count { get; }
        Shape this[object Index] { get; }
        string Name { get; set; }
        Tags Tags { get; }
        void Delete();
    }
}
