// Stand-in for an inline picture: one character of the text, with its size, texts and picture file.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public class InlineShapeClass : InlineShape, ISized
    {
        private readonly DocumentClass _document;
        internal readonly Span Span = new Span();
        internal string PictureFile;

        internal InlineShapeClass(DocumentClass document, WdInlineShapeType type)
        {
            _document = document;
            Type = type;
            PictureFormat = new PictureFormatClass(this);
        }

        public WdInlineShapeType Type { get; }
        public float Width { get; set; }
        public float Height { get; set; }
        public string AlternativeText { get; set; } = "";
        public string Title { get; set; } = "";
        public Range Range => new RangeClass(_document, Span.Start, Span.End);
        public FillFormat Fill { get; } = new FillFormatClass();
        public LinkFormat LinkFormat => Type == WdInlineShapeType.wdInlineShapeLinkedPicture ? new LinkFormatClass(PictureFile) : null;
        public MsoTriState LockAspectRatio { get; set; } = MsoTriState.msoTrue;
        public PictureFormat PictureFormat { get; }
        public float ScaleHeight { get; set; } = 100;
        public float ScaleWidth { get; set; } = 100;

        /// <summary>An inline picture has no place on the page of its own; Left and Top stay 0.</summary>
        float ISized.Left { get => 0; set { } }
        float ISized.Top { get => 0; set { } }

        /// <summary>Takes the picture out of the text and lays it over the page as a floating shape at the same place.</summary>
        public Shape ConvertToShape()
        {
            var shape = new ShapeClass(_document) { Width = Width, Height = Height, AlternativeText = AlternativeText, PictureFile = PictureFile, Type = MsoShapeType.msoPicture };
            shape.Name = "Picture " + (_document.ShapeList.Count + 1);
            shape.Span.Start = shape.Span.End = Span.Start;
            Delete();
            _document.Anchor(shape.Span);
            _document.ShapeList.Add(shape);
            return shape;
        }

        public void Delete()
        {
            _document.InlineShapeList.Remove(this);
            _document.Drop(Span, true);
        }

        public void Select() => _document.Window.SelectionState.SetRange(Span.Start, Span.End);
    }
}
