// Stand-in for Office's PowerPoint interop interface Master: the members the add-ins call.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("B4D5ABE3-2BC0-47F9-95EC-3C45C9DED9F6")]
    public partial interface Master
    {
        HeadersFooters HeadersFooters { get; }
        CustomLayouts CustomLayouts { get; }
        ColorScheme ColorScheme { get; set; }
    }
}
