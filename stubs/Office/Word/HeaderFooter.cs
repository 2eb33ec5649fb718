// Stand-in for Office's Word interop interface HeaderFooter: the members the add-ins call.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("59A5081B-50C9-46AF-A1CE-13BF539EF5BC")]
    public partial interface HeaderFooter
    {
        Range Range { get; }
        bool Exists { get; set; }
        Shapes Shapes { get; }
    }
}
