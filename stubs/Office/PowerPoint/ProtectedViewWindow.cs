// Stand-in for Office's PowerPoint interop interface ProtectedViewWindow: the members the add-ins call.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("FA64A284-B8DC-430D-A674-1A22C386F86F")]
    public partial interface ProtectedViewWindow
    {
        Presentation Presentation { get; }
    }
}
