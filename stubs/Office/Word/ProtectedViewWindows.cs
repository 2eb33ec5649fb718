// Stand-in for Office's Word interop interface ProtectedViewWindows: the members the add-ins call.
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("EA5C1A77-5D3F-4CA7-9584-798BA5DA46FD")]
    public partial interface ProtectedViewWindows : IEnumerable
    {
        int Count { get; }
        ProtectedViewWindow this[object Index] { get; }
    }
}
