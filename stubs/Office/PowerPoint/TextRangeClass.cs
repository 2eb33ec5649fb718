// Stand-in for a text range: the text of a shape, in one font - so it is one run (none when empty).
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class TextRangeClass : TextRange
    {
        private string _text = "";

        public string Text { get => _text; set => _text = value ?? ""; }
        public int Length => _text.Length;
        public int Start => 1;
        public Font Font { get; } = new FontClass();
        public int Count => _text.Length > 0 ? 1 : 0;

        public TextRange Runs(int Start = -1, int Length = -1) => this;

        public IEnumerator GetEnumerator() => (_text.Length > 0 ? new List<TextRange> { this } : new List<TextRange>()).GetEnumerator();
    }
}
