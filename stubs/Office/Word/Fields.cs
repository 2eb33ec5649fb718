// Stand-in for Office's Word interop interface Fields: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("DD597FD0-E69E-46E9-AC85-065C8F9F44F9")]
    public partial interface Fields : IEnumerable
    {
        int Count { get; }
        Field this[int Index] { get; }
        Field Add(Range Range, [Optional] ref object Type, [Optional] ref object Text, [Optional] ref object PreserveFormatting);
    }
}
