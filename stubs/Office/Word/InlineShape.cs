// Stand-in for Office's Word interop: completes 001's InlineShape with the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public partial interface InlineShape
    {
        WdInlineShapeType Type { get; }
        float Width { get; set; }
        float Height { get; set; }
        string AlternativeText { get; set; }
        string Title { get; set; }
        MsoTriState HasChart { get; }
        Excel.Chart Chart { get; }
        void Delete();
        void Select();
        MsoTriState LockAspectRatio { get; set; }
        float ScaleWidth { get; set; }
        float ScaleHeight { get; set; }
        FillFormat Fill { get; }
        PictureFormat PictureFormat { get; }
        LinkFormat LinkFormat { get; }
        Shape ConvertToShape();
    }
}
