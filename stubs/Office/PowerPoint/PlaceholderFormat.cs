// Stand-in for Office's PowerPoint interop interface PlaceholderFormat: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("775DCA49-7236-43A2-A568-3B1EB08905B4")]
    public partial interface PlaceholderFormat
    {
        PpPlaceholderType Type { get; }
        MsoShapeType ContainedType { get; }
    }
}
