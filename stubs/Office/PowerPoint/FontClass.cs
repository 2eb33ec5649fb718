// Stand-in for the font of a text range: its size in points.

namespace Microsoft.Office.Interop.PowerPoint
{
    public class FontClass : Font
    {
        public float Size { get; set; } = 18;
    }
}
