// Stand-in for Office's Word interop interface LineFormat: the members the add-ins call.
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("95FDCF4A-EDAD-4962-AAB3-41E51E5B8F2F")]
    public partial interface LineFormat
    {
        MsoTriState Visible { get; set; }
    }
}
