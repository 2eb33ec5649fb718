// Stand-in for Office's PowerPoint interop: completes 001's Shapes with the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial interface Shapes
    {
        int Count { get; }
        Shape this[object Index] { get; }
        Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width = -1, float Height = -1);
        Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height);
        Shape AddShape(MsoAutoShapeType Type, float Left, float Top, float Width, float Height);
        ShapeRange Range(object Index = null);
        /// <summary>
        /// Every argument must be given here. In PowerPoint, the chart type, position and size are
        /// optional, and a NewLayout flag follows them.
        /// </summary>
        Shape AddChart(XlChartType Type, float Left, float Top, float Width, float Height);
        Shape AddPlaceholder(PpPlaceholderType Type, float Left = -1, float Top = -1, float Width = -1, float Height = -1);
        ShapeRange Paste();
    }
}
