// Stand-in for Office's Word interop interface Windows: the members the add-ins call.
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("F54962DC-ECCB-487C-9F58-3FAF24083B3A")]
    public partial interface Windows : IEnumerable
    {
        int Count { get; }
    }
}
