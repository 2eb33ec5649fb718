// Stand-in for a shape's text frame as Office 2007 and later give it: the same text as its TextFrame.

namespace Microsoft.Office.Core
{
    public class TextFrame2Class : TextFrame2, TextRange2
    {
        private readonly Microsoft.Office.Interop.PowerPoint.TextRange _text;

        internal TextFrame2Class(Microsoft.Office.Interop.PowerPoint.TextRange text) { _text = text; }

        public MsoTriState HasText => _text.Text.Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        public TextRange2 TextRange => this;
        public string Text { get => _text.Text; set => _text.Text = value; }
        public void DeleteText() => _text.Text = "";
    }
}
