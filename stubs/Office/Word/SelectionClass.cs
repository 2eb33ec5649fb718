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

        private ShapeClass _shape;

        internal void SelectShape(ShapeClass shape)
        {
            _range.Start = _range.End = shape.Span.Start;
            _shape = shape;
            _document.App.SelectionChanged(this);
        }

        internal void SetRange(int start, int end)
        {
            _shape = null;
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
        public ShapeRange ShapeRange => new ShapeRangeClass(_shape != null && _document.ShapeList.Contains(_shape) ? new List<ShapeClass> { _shape } : new List<ShapeClass>());

        public WdSelectionType Type =>
            _shape != null && _document.ShapeList.Contains(_shape) ? WdSelectionType.wdSelectionShape
            : Start == End ? WdSelectionType.wdSelectionIP
            : _document.InlineShapeList.Any(s => s.Span.Start == Start && s.Span.End == End) ? WdSelectionType.wdSelectionInlineShape
            : WdSelectionType.wdSelectionNormal;

        public Application Application => _document.App;
        public Font Font { get; } = new FontClass();
        public Information Information => new Information(_range);
        /// <summary>
        /// Always throws here; Word gives the header or footer when the selection is in one.
        /// </summary>
        public HeaderFooter HeaderFooter => throw new System.Runtime.InteropServices.COMException("The selection is not in a header or footer.");

        public bool InRange(Range Range) => Range is RangeClass other && other.Doc == _document && Start >= other.Start && End <= other.End;

        /// <summary>The table cells the selection touches, row by row.</summary>
        public Cells Cells => new CellsClass(_document.TableList.SelectMany(table => table.CellsTouching(Start, End)).ToList());

        public void TypeText(string Text)
        {
            _document.Edit(Start, End, Text, null);
            var at = Start + (Text ?? "").Length;
            SetRange(at, at);
        }
    }
}
