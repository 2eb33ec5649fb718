// Stand-in for Office's PowerPoint interop interface ColorScheme: the members the add-ins call.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("E2710B59-AD1D-4A6A-B18E-0EBB37CD91DC")]
    public partial interface ColorScheme
    {
    }
}
