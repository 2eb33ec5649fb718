// Stand-in for Office's Word interop: completes 001's Selection with the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public partial interface Selection
    {
        int Start { get; set; }
        int End { get; set; }
        Document Document { get; }
        Fields Fields { get; }
        void TypeText(string Text);
        Application Application { get; }
        Cells Cells { get; }
        Font Font { get; }
        HeaderFooter HeaderFooter { get; }
        Information Information { get; }
        bool InRange(Range Range);
    }
}
