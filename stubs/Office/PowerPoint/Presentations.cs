// Stand-in for Office's PowerPoint interop interface Presentations: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("D704EA48-C50F-4B93-9F00-F11430810BEC")]
    public partial interface Presentations : IEnumerable
    {
        int Count { get; }
        Presentation this[object Index] { get; }
        Presentation Add(MsoTriState WithWindow = MsoTriState.msoTrue);
        Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse, MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue);
    }
}
