// Stand-in for Office's PowerPoint interop interface Designs: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("D9196A40-F1E5-49F9-842A-13525B6E6404")]
    public partial interface Designs : IEnumerable
    {
        int Count { get; }
        Design this[object Index] { get; }
        Design Add(string designName, int Index = -1);
    }
}
