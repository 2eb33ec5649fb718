// Stand-in for the font of a shape's text.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class FontClass : Font
    {
        public float Size { get; set; } = 18;
        public string Name { get; set; } = "Calibri";
        public MsoTriState Bold { get; set; } = MsoTriState.msoFalse;
    }
}
