// Stand-in for Office's Word interop interface HeaderFooter: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("29F16FB4-E76A-4308-A9D0-C87CFFD43407")]
    public partial interface HeaderFooter
    {
        bool Exists { get; }
        Range Range { get; }
        Shapes Shapes { get; }
    }
}
