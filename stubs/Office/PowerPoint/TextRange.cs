// Stand-in for Office's PowerPoint interop interface TextRange: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("1675F22B-ECE6-42DC-83C3-1B68A45C3FFB")]
    public partial interface TextRange : IEnumerable
    {
        string Text { get; set; }
        int Length { get; }
        int Start { get; }
        int Count { get; }
        Font Font { get; }
        TextRange Runs(int Start = -1, int Length = -1);
    }
}
