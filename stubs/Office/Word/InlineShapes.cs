// Stand-in for Office's Word interop: completes 001's InlineShapes with the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public partial interface InlineShapes
    {
        InlineShape AddChart(XlChartType Type, object Range = null);
        InlineShape AddPicture(string FileName, [Optional] ref object LinkToFile, [Optional] ref object SaveWithDocument, [Optional] ref object Range);
    }
}
