// Stand-in for Office's PowerPoint interop interface HeaderFooter: the members the add-ins call.
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("3A6186AA-9D65-4B10-BD1C-92E796AC2AE5")]
    public partial interface HeaderFooter
    {
        MsoTriState Visible { get; set; }
    }
}
