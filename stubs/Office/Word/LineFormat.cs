// Stand-in for Office's Word interop interface LineFormat: the members the add-ins call.
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("1B8CA091-78FD-47E1-AD5A-F35D945EE90B")]
    public partial interface LineFormat
    {
        MsoTriState Visible { get; set; }
    }
}
