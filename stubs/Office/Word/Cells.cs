// Stand-in for Office's Word interop interface Cells: the members the add-ins call.
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("F0986803-96F0-489D-9D4D-F43A5A7672E4")]
    public partial interface Cells : IEnumerable
    {
        int Count { get; }
        Cell this[int Index] { get; }
    }
}
