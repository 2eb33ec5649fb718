// Stand-in for a table cell: its range is the cell's text, without the end-of-cell mark.
using System.Linq;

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

        /// <summary>The cells of a row share the page's text width.</summary>
        public float Width
        {
            get
            {
                var setup = _document.PageSetup;
                var table = _document.TableList.First(t => t.Cells.Cast<Span>().Contains(_span));
                return (setup.PageWidth - setup.LeftMargin - setup.RightMargin) / table.Cells.GetLength(1);
            }
        }

        /// <summary>Rows grow with their text: one line of 12 pt text per paragraph.</summary>
        public float Height => 14f * Range.Text.Split('\r').Length;
        public WdRowHeightRule HeightRule => WdRowHeightRule.wdRowHeightAuto;
        public float LeftPadding => 5.4f;
        public float RightPadding => 5.4f;
        public float TopPadding => 0f;
        public float BottomPadding => 0f;
    }
}
