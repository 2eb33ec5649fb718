// Stand-in for Office's Word interop interface WrapFormat: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("FF491DEE-1F9F-4D1C-80E9-5833DC2F2A59")]
    public partial interface WrapFormat
    {
        WdWrapType Type { get; set; }
        int AllowOverlap { get; set; }
        WdWrapSideType Side { get; set; }
        float DistanceTop { get; set; }
        float DistanceBottom { get; set; }
        float DistanceLeft { get; set; }
        float DistanceRight { get; set; }
    }
}
