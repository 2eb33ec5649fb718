// Stand-in for Office's core interface Crop: the members the add-ins call.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    [ComImport, Guid("C1647684-A2FA-4E2A-8A3F-DDC70D92A9DD")]
    public partial interface Crop
    {
        float ShapeLeft { get; set; }
        float ShapeTop { get; set; }
        float ShapeWidth { get; set; }
        float ShapeHeight { get; set; }
        float PictureWidth { get; set; }
        float PictureHeight { get; set; }
        float PictureOffsetX { get; set; }
        float PictureOffsetY { get; set; }
    }
}
