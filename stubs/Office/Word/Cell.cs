// Stand-in for Office's Word interop interface Cell: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("71ADE9AC-6F29-4152-ACED-FFC81CCBC109")]
    public partial interface Cell
    {
        Range Range { get; }
        int RowIndex { get; }
        int ColumnIndex { get; }
        float Width { get; set; }
        float Height { get; set; }
        WdRowHeightRule HeightRule { get; set; }
        float TopPadding { get; set; }
        float BottomPadding { get; set; }
        float LeftPadding { get; set; }
        float RightPadding { get; set; }
    }
}
