// Stand-in for Office's Word interop: completes 001's Range with the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public partial interface Range
    {
        int End { get; set; }
        Document Document { get; }
        Fields Fields { get; }
        InlineShapes InlineShapes { get; }
        Tables Tables { get; }
        void InsertAfter(string Text);
        void InsertBefore(string Text);
        /// <summary>
        /// In this stub Delete returns object, while Word's interop returns int, the count of units
        /// deleted.
        /// </summary>
        object Delete([Optional] ref object Unit, [Optional] ref object Count);
        void Select();
        void SetRange(int Start, int End);
        Words Words { get; }
        Range FormattedText { get; set; }
        dynamic EnhMetaFileBits { get; }
        Information Information { get; }
        void Collapse([Optional] ref object Direction);
        string WordOpenXML { get; }
    }
}
