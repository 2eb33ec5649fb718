// Stand-in for Office's Word interop interface PageSetup: the members the add-ins call.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("721BEFAD-C316-47C9-8BF1-C99EDEADBCE9")]
    public partial interface PageSetup
    {
        float PageWidth { get; set; }
        float PageHeight { get; set; }
        float LeftMargin { get; set; }
        float RightMargin { get; set; }
        WdPaperSize PaperSize { get; set; }
        WdOrientation Orientation { get; set; }
        float TopMargin { get; set; }
        float BottomMargin { get; set; }
    }
}
