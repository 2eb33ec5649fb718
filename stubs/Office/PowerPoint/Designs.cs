// Stand-in for Office's PowerPoint interop interface Designs: the members the add-ins call.
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("0E1E8BC2-311A-43C2-B0BC-8F42D6C54F06")]
    public partial interface Designs : IEnumerable
    {
        int Count { get; }
        Design this[object Index] { get; }
    }
}
