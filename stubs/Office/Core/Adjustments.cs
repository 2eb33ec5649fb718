// Stand-in for Office's core interface Adjustments: the members the add-ins call.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    [ComImport, Guid("58206377-0181-4BF3-B0DE-02B6B7A5C582")]
    public partial interface Adjustments
    {
        int Count { get; }
        float this[int Index] { get; set; }
    }
}
