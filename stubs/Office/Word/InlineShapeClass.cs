// Stand-in for an inline picture: one character of the text, with its size, texts and picture file.
namespace Microsoft.Office.Interop.Word
{
    public class InlineShapeClass : InlineShape
    {
        private readonly DocumentClass _document;
        internal readonly Span Span = new Span();
        internal string PictureFile;

        internal InlineShapeClass(DocumentClass document, WdInlineShapeType type)
        {
            _document = document;
            Type = type;
        }

        public WdInlineShapeType Type { get; }
        public float Width { get; set; }
        public float Height { get; set; }
        public string AlternativeText { get; set; } = "";
        public string Title { get; set; } = "";
        public Microsoft.Office.Core.MsoTriState HasChart => Chart != null ? Microsoft.Office.Core.MsoTriState.msoTrue : Microsoft.Office.Core.MsoTriState.msoFalse;
        public Excel.Chart Chart { get; internal set; }
        public Range Range => new RangeClass(_document, Span.Start, Span.End);

        public void Delete()
        {
            _document.InlineShapeList.Remove(this);
            _document.Drop(Span, true);
        }

        public void Select() => _document.Window.SelectionState.SetRange(Span.Start, Span.End);
    }
}
