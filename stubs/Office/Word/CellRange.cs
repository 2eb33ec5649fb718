// Stand-in for a cell's range: writing its text keeps the cell's own anchor on the new text.
namespace Microsoft.Office.Interop.Word
{
    public class CellRange : RangeClass
    {
        private readonly Span _cell;

        internal CellRange(DocumentClass document, Span cell) : base(document, cell.Start, cell.End) { _cell = cell; }

        public override string Text
        {
            get => base.Text;
            set
            {
                Doc.Edit(_cell.Start, _cell.End, value, _cell);
                Start = _cell.Start;
                End = _cell.End;
            }
        }
    }
}
