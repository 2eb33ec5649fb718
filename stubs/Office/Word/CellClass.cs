// Stand-in for a table cell: its range is the cell's text, without the end-of-cell mark.
namespace Microsoft.Office.Interop.Word
{
    public class CellClass : Cell
    {
        private readonly DocumentClass _document;
        private readonly CellSpan _span;

        internal CellClass(DocumentClass document, CellSpan span, int row, int column)
        {
            _document = document;
            _span = span;
            RowIndex = row;
            ColumnIndex = column;
        }

        public int RowIndex { get; }
        public int ColumnIndex { get; }
        public Range Range => new CellRange(_document, _span);
        public float Width { get => _span.Width; set => _span.Width = value; }
        public float Height { get => _span.Height; set => _span.Height = value; }
        public WdRowHeightRule HeightRule { get => _span.HeightRule; set => _span.HeightRule = value; }
        public float TopPadding { get => _span.TopPadding; set => _span.TopPadding = value; }
        public float BottomPadding { get => _span.BottomPadding; set => _span.BottomPadding = value; }
        public float LeftPadding { get => _span.LeftPadding; set => _span.LeftPadding = value; }
        public float RightPadding { get => _span.RightPadding; set => _span.RightPadding = value; }
    }
}
