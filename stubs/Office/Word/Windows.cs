// Stand-in for Office's Word interop interface Windows: the members the add-ins call.
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("199622E8-941D-491A-BFAF-7864812F45F7")]
    public partial interface Windows : IEnumerable
    {
        int Count { get; }
    }
}
