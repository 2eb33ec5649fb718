// Stand-in for Office's PowerPoint interop interface CustomLayouts: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("4BF3404B-0609-4378-8AC1-8BAD67ABC172")]
    public partial interface CustomLayouts : IEnumerable
    {
        int Count { get; }
        CustomLayout this[object Index] { get; }
        CustomLayout Add(int Index);
    }
}
