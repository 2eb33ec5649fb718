// Stand-in for Office's Word interop interface ProtectedViewWindow: the members the add-ins call.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("66E04CFC-F59A-4F04-8FDC-B46F4FCC5CD7")]
    public partial interface ProtectedViewWindow
    {
        Document Document { get; }
    }
}
