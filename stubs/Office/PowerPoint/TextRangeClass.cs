// Stand-in for a text range: the text of a shape, its font, and its runs (one run of the whole text).
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class TextRangeClass : TextRange
    {
        private string _text = "";
        private readonly List<TextRangeClass> _runs;

        public TextRangeClass() { }

        private TextRangeClass(List<TextRangeClass> runs) { _runs = runs; }

        public string Text { get => _text; set => _text = value ?? ""; }
        public int Length => _text.Length;
        public int Start => 1;
        public Font Font { get; } = new FontClass();

        /// <summary>The runs of the text when this range is a set of runs, else 1.</summary>
        public int Count => _runs?.Count ?? 1;

        public TextRange Runs(int Start = -1, int Length = -1) => new TextRangeClass(_text.Length > 0 ? new List<TextRangeClass> { this } : new List<TextRangeClass>());

        public IEnumerator GetEnumerator() => (_runs ?? new List<TextRangeClass> { this }).GetEnumerator();
    }
}
