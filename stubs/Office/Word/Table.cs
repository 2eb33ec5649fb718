// Stand-in for Office's Word interop: completes 001's Table with the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public partial interface Table
    {
        int NestingLevel { get; }
        Cell Cell(int Row, int Column);
        void Delete();
        bool AllowAutoFit { get; set; }
        void AutoFitBehavior(WdAutoFitBehavior Behavior);
    }
}
