// Stand-in for a floating shape of a Word document, anchored at a range.
namespace Microsoft.Office.Interop.Word
{
    public class ShapeClass : Shape
    {
        private readonly DocumentClass _document;
        internal readonly Span Span = new Span();

        internal ShapeClass(DocumentClass document) { _document = document; }

        public string Name { get; set; }
        public string AlternativeText { get; set; } = "";
        public float Width { get; set; }
        public float Height { get; set; }
        public Range Anchor => new RangeClass(_document, Span.Start, Span.Start);

        public void Delete()
        {
            _document.ShapeList.Remove(this);
            _document.Drop(Span, false);
        }
    }
}
