// Stand-in for the tables of a document or range (those it touches).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public class TablesClass : Tables
    {
        private readonly DocumentClass _document;
        private readonly int _start, _end;

        internal TablesClass(DocumentClass document, int start, int end)
        {
            _document = document;
            _start = start;
            _end = end;
        }

        private List<TableClass> Items => _document.TableList
            .Where(t => t.Span.Start <= _end && t.Span.End >= _start && !(t.Span.End == _start && _end > _start)).OrderBy(t => t.Span.Start).ToList();

        public int Count => Items.Count;
        public Table this[int Index] => Items[Index - 1];

        /// <summary>Puts an empty rows x columns table at the range, replacing its text.</summary>
        public Table Add(Range Range, int NumRows, int NumColumns, ref object DefaultTableBehavior, ref object AutoFitBehavior)
        {
            // DefaultTableBehavior and AutoFitBehavior are ignored in this stub, whereas Word uses
            // them to set how the new table sizes itself.
            var range = (RangeClass)Range;
            _document.Edit(range.Start, range.End, "", null);
            var table = new TableClass(_document, NumRows, NumColumns, range.Start);
            _document.TableList.Add(table);
            return table;
        }

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }
}
