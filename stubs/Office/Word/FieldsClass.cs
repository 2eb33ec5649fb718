// Stand-in for the fields of a document or range (those that begin in it), in document order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public class FieldsClass : Fields
    {
        private readonly DocumentClass _document;
        private readonly int _start, _end;

        internal FieldsClass(DocumentClass document, int start, int end)
        {
            _document = document;
            _start = start;
            _end = end;
        }

        private List<FieldClass> Items => _document.FieldList
            .Where(f => f.Span.Start >= _start && f.Span.Start <= _end).OrderBy(f => f.Span.Start).ToList();

        public int Count => Items.Count;
        public Field this[int Index] => Items[Index - 1];

        /// <summary>Adds a field at the range: its code is the type's keyword and Text; its result replaces the range.</summary>
        public Field Add(Range Range, ref object Type, ref object Text, ref object PreserveFormatting)
        {
            var range = (RangeClass)Range;
            var type = Type == null || Type == System.Type.Missing ? WdFieldType.wdFieldEmpty : (WdFieldType)Convert.ToInt32(Type);
            var text = Text as string ?? "";
            var field = new FieldClass(_document, type, FieldClass.Keyword(type) + text);
            field.Span.Start = field.Span.End = range.Start;
            _document.Edit(range.Start, range.End, "", null);
            _document.Anchor(field.Span);
            _document.FieldList.Add(field);
            _document.Edit(field.Span.Start, field.Span.End, field.Display(), field.Span);
            return field;
        }

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }
}
