// Stand-in for the table cells a range touches, in row order.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public class CellsClass : Cells
    {
        private readonly List<Cell> _list;

        internal CellsClass(List<Cell> cells) { _list = cells; }

        public int Count => _list.Count;

        public Cell this[int Index] => _list[Index - 1];

        public IEnumerator GetEnumerator() => _list.ToList().GetEnumerator();
    }
}
