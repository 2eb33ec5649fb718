// Stand-in for a table cell: its range is the cell's text, without the end-of-cell mark.
namespace Microsoft.Office.Interop.Word
{
    public class CellClass : Cell
    {
        private readonly DocumentClass _document;
        private readonly Span _span;

        internal CellClass(DocumentClass document, Span span, int row, int column)
        {
            _document = document;
            _span = span;
            RowIndex = row;
            ColumnIndex = column;
        }

        public int RowIndex { get; }
        public int ColumnIndex { get; }
        public Range Range => new CellRange(_document, _span);
    }
}
