// Stand-in for Office's Word interop interface Shapes: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("33C0F9F2-7194-404D-86B1-92BD3C705571")]
    public partial interface Shapes : IEnumerable
    {
        int Count { get; }
        Shape this[object Index] { get; }
        Shape AddPicture(string FileName, [Optional] ref object LinkToFile, [Optional] ref object SaveWithDocument, [Optional] ref object Left, [Optional] ref object Top, [Optional] ref object Width, [Optional] ref object Height, [Optional] ref object Anchor);
    }
}
