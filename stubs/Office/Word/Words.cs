// Stand-in for Office's Word interop interface Words: the members the add-ins call.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("B6BDFF06-FE40-4F9C-B380-3C84A42BF426")]
    public partial interface Words
    {
        int Count { get; }
    }
}
