// Stand-in for the content controls of a document or range.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public class ContentControlsClass : ContentControls
    {
        private readonly DocumentClass _document;
        private readonly int _start, _end;

        internal ContentControlsClass(DocumentClass document, int start, int end)
        {
            _document = document;
            _start = start;
            _end = end;
        }

        private List<ContentControlClass> Items => _document.ControlList
            .Where(c => c.Span.Start >= _start && c.Span.Start <= _end).OrderBy(c => c.Span.Start).ToList();

        public int Count => Items.Count;

        /// <summary>
        /// A string index is matched against Tag here; Word matches a string against the control's
        /// ID.
        /// </summary>
        public ContentControl this[object Index] => Index is string id ? Items.First(c => c.Tag == id) : Items[Convert.ToInt32(Index) - 1];

        public ContentControl Add(WdContentControlType Type, ref object Range)
        {
            var range = Range as RangeClass ?? new RangeClass(_document, _document.Body.Length, _document.Body.Length);
            var control = new ContentControlClass(_document, Type);
            control.Span.Start = range.Start;
            control.Span.End = range.End;
            _document.Anchor(control.Span);
            _document.ControlList.Add(control);
            return control;
        }

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }
}
