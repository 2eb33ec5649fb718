// Stand-in for a Word table: cells laid out row by row in the text, each ended by the end-of-cell mark.
using System;

namespace Microsoft.Office.Interop.Word
{
    public class TableClass : Table
    {
        private readonly DocumentClass _document;
        internal readonly Span Span = new Span();
        internal readonly CellSpan[,] Cells;

        internal TableClass(DocumentClass document, int rows, int columns, int at)
        {
            _document = document;
            Cells = new CellSpan[rows, columns];
            Span.Inclusive = true;
            document.Edit(at, at, new string('\a', rows * columns), Span);
            document.Anchor(Span);
            for (var r = 0; r < rows; r++)
                for (var c = 0; c < columns; c++)
                {
                    var position = at + r * columns + c;
                    Cells[r, c] = new CellSpan { Start = position, End = position, Inclusive = true };
                    document.Anchor(Cells[r, c]);
                }
        }

        /// <summary>
        /// Always 1 here; Word reports how deeply the table is nested in other tables.
        /// </summary>
        public int NestingLevel => 1;
        public Range Range => new RangeClass(_document, Span.Start, Span.End);

        public Cell Cell(int Row, int Column)
        {
            // Word raises a COMException for a missing cell; this stub throws
            // ArgumentOutOfRangeException.
            if (Row < 1 || Row > Cells.GetLength(0) || Column < 1 || Column > Cells.GetLength(1))
                throw new ArgumentOutOfRangeException(nameof(Row), "The table has no such cell.");
            return new CellClass(_document, Cells[Row - 1, Column - 1], Row, Column);
        }

        public bool AllowAutoFit { get; set; } = true;

        public void AutoFitBehavior(WdAutoFitBehavior Behavior) => AllowAutoFit = Behavior != WdAutoFitBehavior.wdAutoFitFixed;

        internal System.Collections.Generic.IEnumerable<Cell> CellsTouching(int start, int end)
        {
            for (var r = 0; r < Cells.GetLength(0); r++)
                for (var c = 0; c < Cells.GetLength(1); c++)
                    if (Cells[r, c].Start <= end && Cells[r, c].End + 1 > start && !(Cells[r, c].End + 1 == start))
                        yield return new CellClass(_document, Cells[r, c], r + 1, c + 1);
        }

        public void Delete()
        {
            _document.TableList.Remove(this);
            foreach (var cell in Cells) _document.Spans.Remove(cell);
            _document.Drop(Span, true);
        }
    }
}
