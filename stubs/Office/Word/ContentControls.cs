// Stand-in for Office's Word interop interface ContentControls: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("3DC7E369-8DF1-4A9D-827C-3465E7878F82")]
    public partial interface ContentControls : IEnumerable
    {
        int Count { get; }
        ContentControl this[object Index] { get; }
        ContentControl Add(WdContentControlType Type, [Optional] ref object Range);
    }
}
