// Stand-in for Office's Word interop interface Font: the members the add-ins call.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("68CA5CE3-A97C-418D-A812-6EB6A5AB7E8C")]
    public partial interface Font
    {
        int Hidden { get; set; }
    }
}
