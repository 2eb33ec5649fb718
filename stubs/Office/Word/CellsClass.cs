// Stand-in for a list of table cells.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class CellsClass : Cells
    {
        private readonly List<Cell> _cells;

        internal CellsClass(List<Cell> cells) { _cells = cells; }

        public int Count => _cells.Count;
        public Cell this[int Index] => _cells[Index - 1];
        public IEnumerator GetEnumerator() => _cells.GetEnumerator();
    }
}
