// Stand-in for Office's PowerPoint interop interface Panes: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("ACAB0484-1702-4759-ABA8-8D41DACFEC35")]
    public partial interface Panes : IEnumerable
    {
        int Count { get; }
        Pane this[int Index] { get; }
    }
}
