// Stand-in for Office's Word interop interface Cells: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("949FB4E7-6B26-43E8-96F2-5481950EA2E2")]
    public partial interface Cells : IEnumerable
    {
        int Count { get; }
        Cell this[int Index] { get; }
    }
}
