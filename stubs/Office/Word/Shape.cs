// Stand-in for Office's Word interop: completes 001's Shape with the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public partial interface Shape
    {
        string Name { get; set; }
        string AlternativeText { get; set; }
        float Width { get; set; }
        float Height { get; set; }
        void Delete();
        MsoShapeType Type { get; }
        float Left { get; set; }
        float Top { get; set; }
        MsoTriState LockAspectRatio { get; set; }
        MsoAutoShapeType AutoShapeType { get; set; }
        Adjustments Adjustments { get; }
        FillFormat Fill { get; }
        PictureFormat PictureFormat { get; }
        int ZOrderPosition { get; }
        void ZOrder(MsoZOrderCmd ZOrderCmd);
        void Select([Optional] ref object Replace);
        InlineShape ConvertToInlineShape();
        float Rotation { get; set; }
        WrapFormat WrapFormat { get; }
        int LockAnchor { get; set; }
        WdRelativeHorizontalPosition RelativeHorizontalPosition { get; set; }
        WdRelativeHorizontalSize RelativeHorizontalSize { get; set; }
        WdRelativeVerticalPosition RelativeVerticalPosition { get; set; }
        WdRelativeVerticalSize RelativeVerticalSize { get; set; }
        void ScaleWidth(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom Scale = MsoScaleFrom.msoScaleFromTopLeft);
        void ScaleHeight(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom Scale = MsoScaleFrom.msoScaleFromTopLeft);
        LineFormat Line { get; }
        LinkFormat LinkFormat { get; }
    }
}
