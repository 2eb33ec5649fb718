// Stand-in for a field's code as a range: its text is the field's code.
namespace Microsoft.Office.Interop.Word
{
    public class FieldCodeRange : RangeClass
    {
        private readonly FieldClass _field;

        internal FieldCodeRange(DocumentClass document, FieldClass field) : base(document, field.Span.Start, field.Span.Start)
        {
            _field = field;
        }

        public override string Text
        {
            get => _field.CodeText;
            set => _field.CodeText = value ?? "";
        }
    }
}
