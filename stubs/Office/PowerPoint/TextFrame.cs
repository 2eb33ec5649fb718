// Stand-in for Office's PowerPoint interop interface TextFrame: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("2A7A05BB-F891-4B12-B6EA-E43AE281071C")]
    public partial interface TextFrame
    {
        MsoTriState HasText { get; }
        TextRange TextRange { get; }
    }
}
