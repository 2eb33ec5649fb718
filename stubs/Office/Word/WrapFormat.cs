// Stand-in for Office's Word interop interface WrapFormat: the members the add-ins call.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("9C26B8AB-F5B5-464A-BA5F-0650F4D9AEAB")]
    public partial interface WrapFormat
    {
        WdWrapType Type { get; set; }
        int AllowOverlap { get; set; }
        WdWrapSideType Side { get; set; }
        float DistanceBottom { get; set; }
        float DistanceLeft { get; set; }
        float DistanceRight { get; set; }
        float DistanceTop { get; set; }
    }
}
