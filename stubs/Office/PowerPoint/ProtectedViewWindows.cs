// Stand-in for Office's PowerPoint interop interface ProtectedViewWindows: the members the add-ins call.
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("83033A40-F3C2-4611-8AAB-C89CBBF2C7BE")]
    public partial interface ProtectedViewWindows : IEnumerable
    {
        int Count { get; }
        ProtectedViewWindow this[int Index] { get; }
    }
}
