// Stand-in for a shape's text frame.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class TextFrameClass : TextFrame
    {
        public TextRange TextRange { get; } = new TextRangeClass();
        public MsoTriState HasText => TextRange.Text.Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse;
    }
}
