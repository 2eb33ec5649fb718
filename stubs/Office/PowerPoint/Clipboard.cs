// Stand-in for PowerPoint's clipboard: the slides or shapes last copied, pasted as copies (not an Office type).
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    internal static class Clipboard
    {
        internal static List<SlideClass> Slides = new List<SlideClass>();
        internal static List<ShapeClass> Shapes = new List<ShapeClass>();

        internal static void Copy(SlideClass slide)
        {
            Slides = new List<SlideClass> { slide };
            Shapes = new List<ShapeClass>();
        }

        internal static void Copy(ShapeClass shape)
        {
            Shapes = new List<ShapeClass> { shape };
            Slides = new List<SlideClass>();
        }
    }
}
