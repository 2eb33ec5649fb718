// Stand-in for Office's PowerPoint interop interface Font: the members the add-ins call.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("4784C0F5-BAD4-4C5B-A1BA-B6FE287C83A4")]
    public partial interface Font
    {
        float Size { get; set; }
    }
}
