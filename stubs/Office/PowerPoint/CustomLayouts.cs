// Stand-in for Office's PowerPoint interop interface CustomLayouts: the members the add-ins call.
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("DF996197-F5F9-454B-A790-3CE626DFAC3A")]
    public partial interface CustomLayouts : IEnumerable
    {
        int Count { get; }
        CustomLayout this[object Index] { get; }
    }
}
