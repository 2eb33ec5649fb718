// Stand-in for a floating shape of a Word document, anchored at a range.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public class ShapeClass : Shape, ISized
    {
        private readonly DocumentClass _document;
        internal readonly Span Span = new Span();

        internal ShapeClass(DocumentClass document)
        {
            _document = document;
            PictureFormat = new PictureFormatClass(this);
            Adjustments = new AdjustmentsClass(_autoShapeType);
        }

        internal string PictureFile;
        private MsoAutoShapeType _autoShapeType = MsoAutoShapeType.msoShapeRectangle;

        public MsoShapeType Type { get; internal set; } = MsoShapeType.msoAutoShape;

        /// <summary>Changing the kind of auto shape resets its adjustments to that kind's.</summary>
        public MsoAutoShapeType AutoShapeType
        {
            get => _autoShapeType;
            set
            {
                _autoShapeType = value;
                Adjustments = new AdjustmentsClass(value);
            }
        }

        public Adjustments Adjustments { get; private set; }
        public FillFormat Fill { get; } = new FillFormatClass();
        public float Left { get; set; }
        public LinkFormat LinkFormat => Type == MsoShapeType.msoLinkedPicture ? new LinkFormatClass(PictureFile) : null;
        public LineFormat Line { get; } = new LineFormatClass();
        public WrapFormat WrapFormat { get; } = new WrapFormatClass();
        public int LockAnchor { get; set; }
        public WdRelativeHorizontalPosition RelativeHorizontalPosition { get; set; } = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionColumn;
        public WdRelativeHorizontalSize RelativeHorizontalSize { get; set; }
        public WdRelativeVerticalPosition RelativeVerticalPosition { get; set; } = WdRelativeVerticalPosition.wdRelativeVerticalPositionParagraph;
        public WdRelativeVerticalSize RelativeVerticalSize { get; set; }
        public float Top { get; set; }
        public float Rotation { get; set; }
        public MsoTriState LockAspectRatio { get; set; } = MsoTriState.msoFalse;
        public PictureFormat PictureFormat { get; }
        /// <summary>Scales the width (and the height, when the aspect ratio is locked) around the given corner.</summary>
        public void ScaleWidth(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom Scale = MsoScaleFrom.msoScaleFromTopLeft)
        {
            var width = Width * Factor;
            var height = LockAspectRatio == MsoTriState.msoTrue ? Height * Factor : Height;
            var anchor = Scale == MsoScaleFrom.msoScaleFromMiddle ? 0.5f : Scale == MsoScaleFrom.msoScaleFromBottomRight ? 1f : 0f;
            Left -= (width - Width) * anchor;
            Top -= (height - Height) * anchor;
            Width = width;
            Height = height;
        }

        public int ZOrderPosition => _document.ShapeList.IndexOf(this) + 1;

        /// <summary>Moves the shape in the document's stacking order (the shapes list, back to front).</summary>
        public void ZOrder(MsoZOrderCmd ZOrderCmd)
        {
            var list = _document.ShapeList;
            var at = list.IndexOf(this);
            list.RemoveAt(at);
            switch (ZOrderCmd)
            {
                case MsoZOrderCmd.msoBringToFront: list.Add(this); break;
                case MsoZOrderCmd.msoSendToBack: list.Insert(0, this); break;
                case MsoZOrderCmd.msoBringForward: list.Insert(System.Math.Min(at + 1, list.Count), this); break;
                case MsoZOrderCmd.msoSendBackward: list.Insert(System.Math.Max(at - 1, 0), this); break;
                default: list.Insert(at, this); break;
            }
        }

        public void Select(ref object Replace) => _document.Window.SelectionState.SetRange(Span.Start, Span.Start);

        /// <summary>Puts a floating picture back into the text at its anchor.</summary>
        public InlineShape ConvertToInlineShape()
        {
            var inline = new InlineShapeClass(_document, WdInlineShapeType.wdInlineShapePicture) { Width = Width, Height = Height, AlternativeText = AlternativeText, PictureFile = PictureFile };
            var at = Span.Start;
            Delete();
            inline.Span.Start = inline.Span.End = at;
            _document.Anchor(inline.Span);
            _document.InlineShapeList.Add(inline);
            _document.Edit(at, at, "/", inline.Span);
            return inline;
        }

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
