// Stand-in for a Word field: its code (kept apart from the text) and its result (the text it spans).
using System;

namespace Microsoft.Office.Interop.Word
{
    public class FieldClass : Field
    {
        private readonly DocumentClass _document;
        internal readonly Span Span = new Span();
        internal string CodeText;

        internal FieldClass(DocumentClass document, WdFieldType type, string code)
        {
            _document = document;
            Type = type;
            CodeText = code;
        }

        internal static string Keyword(WdFieldType type) =>
            type == WdFieldType.wdFieldMacroButton ? "MACROBUTTON " : type == WdFieldType.wdFieldDocProperty ? "DOCPROPERTY " : type == WdFieldType.wdFieldRef ? "REF " : "";

        /// <summary>What the field shows: a macro button shows the text after its macro name.</summary>
        internal string Display()
        {
            if (Type != WdFieldType.wdFieldMacroButton) return "";
            var parts = CodeText.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            return parts.Length > 2 ? parts[2] : "";
        }

        public WdFieldType Type { get; }
        public Range Code => new FieldCodeRange(_document, this);
        public Range Result => new RangeClass(_document, Span.Start, Span.End);

        public void Delete()
        {
            _document.FieldList.Remove(this);
            _document.Drop(Span, true);
        }

        public void Select() => _document.Window.SelectionState.SetRange(Span.Start, Span.End);
    }
}
