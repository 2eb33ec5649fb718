// Stand-in for Office's core interface Crop: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Core
{
    [ComImport, Guid("DC3207F9-A945-43A5-B874-975BB95F1D1B")]
    public partial interface Crop
    {
        float PictureWidth { get; set; }
        float PictureHeight { get; set; }
        float PictureOffsetX { get; set; }
        float PictureOffsetY { get; set; }
        float ShapeWidth { get; set; }
        float ShapeHeight { get; set; }
        float ShapeLeft { get; set; }
        float ShapeTop { get; set; }
    }
}
