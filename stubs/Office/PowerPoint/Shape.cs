// Stand-in for Office's PowerPoint interop: completes 001's Shape with the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial interface Shape
    {
        int Id { get; }
        MsoShapeType Type { get; }
        float Left { get; set; }
        float Top { get; set; }
        float Width { get; set; }
        float Height { get; set; }
        MsoTriState HasTextFrame { get; }
        MsoTriState HasChart { get; }
        /// <summary>
        /// Here the chart is typed as Excel's Chart. PowerPoint's own interop gives its own Chart
        /// type for this property.
        /// </summary>
        Excel.Chart Chart { get; }
        TextFrame TextFrame { get; }
        Tags Tags { get; }
        object Parent { get; }
        void Delete();
        void Select(MsoTriState Replace = MsoTriState.msoTrue);
        MsoAutoShapeType AutoShapeType { get; set; }
        Adjustments Adjustments { get; }
        FillFormat Fill { get; }
        PictureFormat PictureFormat { get; }
        PlaceholderFormat PlaceholderFormat { get; }
        TextFrame2 TextFrame2 { get; }
        MsoTriState LockAspectRatio { get; set; }
        float Rotation { get; set; }
        int ZOrderPosition { get; }
        void ZOrder(MsoZOrderCmd ZOrderCmd);
        void ScaleWidth(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft);
        void ScaleHeight(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft);
        void Copy();
    }
}
