// Stand-in for Office's PowerPoint interop interface PlaceholderFormat: the members the add-ins call.
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("FDF494E2-5E56-446D-96A6-120D43C5076E")]
    public partial interface PlaceholderFormat
    {
        PpPlaceholderType Type { get; }
        MsoShapeType ContainedType { get; }
    }
}
