// Stand-in for Office's PowerPoint interop interface DocumentWindows: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("1DA8D2D9-D6B0-440E-A915-DF1455E19DEC")]
    public partial interface DocumentWindows : IEnumerable
    {
        int Count { get; }
        DocumentWindow this[int Index] { get; }
    }
}
