// Stand-in for Word's selection in a document window: a range of its text, or an inline shape.
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public class SelectionClass : Selection
    {
        private readonly DocumentClass _document;
        private readonly RangeClass _range;

        internal SelectionClass(DocumentClass document)
        {
            _document = document;
            _range = new RangeClass(document, 0, 0);
            document.Anchor(_range);
        }

        internal void SetRange(int start, int end)
        {
            _range.Start = start;
            _range.End = end;
            _document.App.SelectionChanged(this);
        }

        public string Text { get => _range.Text; set => _range.Text = value; }
        public int Start { get => _range.Start; set => _range.Start = value; }
        public int End { get => _range.End; set => _range.End = value; }
        public Document Document => _document;
        public Range Range => new RangeClass(_document, Start, End);
        public Fields Fields => _range.Fields;
        public Tables Tables => _range.Tables;
        public InlineShapes InlineShapes => _range.InlineShapes;
        public ShapeRange ShapeRange => new ShapeRangeClass(new List<ShapeClass>());

        public WdSelectionType Type =>
            Start == End ? WdSelectionType.wdSelectionIP
            : _document.InlineShapeList.Any(s => s.Span.Start == Start && s.Span.End == End) ? WdSelectionType.wdSelectionInlineShape
            : WdSelectionType.wdSelectionNormal;

        public void TypeText(string Text)
        {
            _document.Edit(Start, End, Text, null);
            var at = Start + (Text ?? "").Length;
            SetRange(at, at);
        }
    }
}
