// Stand-in for Office's Word interop interface ProtectedViewWindow: the members the add-ins call.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("8C82ADA0-1C56-4814-AE65-D9F16F6E0036")]
    public partial interface ProtectedViewWindow
    {
        Document Document { get; }
    }
}
