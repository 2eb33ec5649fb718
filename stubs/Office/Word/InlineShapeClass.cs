// Stand-in for an inline picture: one character of the text, with its size, scale, crop, texts and picture file.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public class InlineShapeClass : InlineShape
    {
        private readonly DocumentClass _document;
        internal readonly Span Span = new Span();
        internal string PictureFile;

        /// <summary>The picture's name in the file (Word shows it only in the range's WordOpenXML).</summary>
        internal string Name = "Picture";
        private float _originalWidth = -1, _originalHeight = -1;

        internal InlineShapeClass(DocumentClass document, WdInlineShapeType type)
        {
            _document = document;
            Type = type;
            PictureFormat = new PictureFormatClass(() => Width, () => Height, width => _width = width, height => _height = height);
        }

        public WdInlineShapeType Type { get; }
        private float _width, _height;

        /// <summary>With the aspect ratio locked, setting one side scales the other.</summary>
        public float Width
        {
            get => _width;
            set { if (LockAspectRatio == MsoTriState.msoTrue && _width > 0) _height *= value / _width; _width = value; }
        }

        public float Height
        {
            get => _height;
            set { if (LockAspectRatio == MsoTriState.msoTrue && _height > 0) _width *= value / _height; _height = value; }
        }
        public string AlternativeText { get; set; } = "";
        public string Title { get; set; } = "";
        public Microsoft.Office.Core.MsoTriState HasChart => Chart != null ? Microsoft.Office.Core.MsoTriState.msoTrue : Microsoft.Office.Core.MsoTriState.msoFalse;
        public Excel.Chart Chart { get; internal set; }
        public MsoTriState LockAspectRatio { get; set; } = MsoTriState.msoTrue;
        public FillFormat Fill { get; } = new FillFormatClass();
        public PictureFormat PictureFormat { get; }
        public Range Range => new RangeClass(_document, Span.Start, Span.End);

        public LinkFormat LinkFormat => Type == WdInlineShapeType.wdInlineShapeLinkedPicture ? new LinkFormatClass { SourceFullName = PictureFile } : null;

        /// <summary>The size as a percentage of the size the picture was placed at.</summary>
        public float ScaleWidth
        {
            get => _originalWidth > 0 ? Width * 100 / _originalWidth : 100;
            // Without a placed size, the first set takes the current size as 100 percent; Word
            // measures against the picture's original size.
            set { Remember(); _width = _originalWidth * value / 100; }
        }

        public float ScaleHeight
        {
            get => _originalHeight > 0 ? Height * 100 / _originalHeight : 100;
            set { Remember(); _height = _originalHeight * value / 100; }
        }

        private void Remember()
        {
            if (_originalWidth < 0) { _originalWidth = Width; _originalHeight = Height; }
        }

        internal void PlacedAt(float width, float height)
        {
            _originalWidth = width;
            _originalHeight = height;
        }

        public void Delete()
        {
            _document.InlineShapeList.Remove(this);
            _document.Drop(Span, true);
        }

        public void Select() => _document.Window.SelectionState.SetRange(Span.Start, Span.End);

        /// <summary>Takes the picture out of the text flow: a floating shape of its name, anchored where it stood.</summary>
        public Shape ConvertToShape()
        {
            var shape = new ShapeClass(_document, Type == WdInlineShapeType.wdInlineShapeLinkedPicture ? MsoShapeType.msoLinkedPicture : MsoShapeType.msoPicture)
            {
                Name = Name, AlternativeText = AlternativeText, Width = Width, Height = Height,
                LockAspectRatio = LockAspectRatio, PictureFile = PictureFile
            };
            Copy((PictureFormatClass)PictureFormat, (PictureFormatClass)shape.PictureFormat);
            var at = Span.Start;
            Delete();
            shape.Span.Start = shape.Span.End = at;
            _document.Anchor(shape.Span);
            _document.ShapeList.Add(shape);
            return shape;
        }

        internal static void Copy(PictureFormatClass from, PictureFormatClass to)
        {
            to.CropLeft = from.CropLeft;
            to.CropRight = from.CropRight;
            to.CropTop = from.CropTop;
            to.CropBottom = from.CropBottom;
        }
    }
}
