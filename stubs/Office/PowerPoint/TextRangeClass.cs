// Stand-in for a text range: the text of a shape.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class TextRangeClass : TextRange
    {
        private string _text = "";

        public string Text { get => _text; set => _text = value ?? ""; }
        public int Length => _text.Length;
    }
}
