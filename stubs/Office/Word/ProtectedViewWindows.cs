// Stand-in for Office's Word interop interface ProtectedViewWindows: the members the add-ins call.
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("8CB280A4-E27C-48EB-AB66-78F2CB36CF00")]
    public partial interface ProtectedViewWindows : IEnumerable
    {
        int Count { get; }
        ProtectedViewWindow this[object Index] { get; }
    }
}
