// Stand-in for Office's PowerPoint interop interface ProtectedViewWindows: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("50A43ED3-073F-4BFA-9FE6-83F71E06B6D9")]
    public partial interface ProtectedViewWindows : IEnumerable
    {
        int Count { get; }
        ProtectedViewWindow this[int Index] { get; }
    }
}
