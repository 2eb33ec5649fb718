// Stand-in for Office's Word interop interface LinkFormat: the members the add-ins call.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("2F171EB5-6821-430F-8CC4-521CC0528AD7")]
    public partial interface LinkFormat
    {
        string SourceFullName { get; set; }
    }
}
