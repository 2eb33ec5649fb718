// Stand-in for a floating shape of a Word document, anchored at a place in the text: a picture or an auto shape,
// with fill, crop, adjustments and a z-order among the document's shapes.
using System;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public class ShapeClass : Shape
    {
        private readonly DocumentClass _document;
        internal readonly Span Span = new Span();
        internal string PictureFile;
        private MsoAutoShapeType _autoShapeType = MsoAutoShapeType.msoShapeRectangle;

        internal ShapeClass(DocumentClass document, MsoShapeType type)
        {
            _document = document;
            Type = type;
            PictureFormat = new PictureFormatClass(() => Width, () => Height, width => _width = width, height => _height = height);
        }

        public string Name { get; set; }
        public string AlternativeText { get; set; } = "";
        public MsoShapeType Type { get; private set; }
        public float Left { get; set; }
        public float Top { get; set; }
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
        public MsoTriState LockAspectRatio { get; set; }
        public FillFormat Fill { get; } = new FillFormatClass();
        public PictureFormat PictureFormat { get; }
        public Adjustments Adjustments { get; private set; } = new AdjustmentsClass();
        public LineFormat Line { get; } = new LineFormatClass();
        public LinkFormat LinkFormat => Type == MsoShapeType.msoLinkedPicture ? new LinkFormatClass { SourceFullName = PictureFile } : null;
        public Range Anchor => new RangeClass(_document, Span.Start, Span.Start);
        public int ZOrderPosition => _document.ShapeList.IndexOf(this) + 1;

        /// <summary>A picture becomes an auto shape filled with itself when it is given a shape type.</summary>
        public MsoAutoShapeType AutoShapeType
        {
            get => Type == MsoShapeType.msoAutoShape ? _autoShapeType : MsoAutoShapeType.msoShapeMixed;
            set
            {
                if (PictureFile != null && Fill.Type != MsoFillType.msoFillPicture) Fill.UserPicture(PictureFile);
                Type = MsoShapeType.msoAutoShape;
                _autoShapeType = value;
                Adjustments = value == MsoAutoShapeType.msoShapeRoundedRectangle ? new AdjustmentsClass(0.16667f) : new AdjustmentsClass();
            }
        }

        public void ZOrder(MsoZOrderCmd ZOrderCmd) => ZOrderList.Move(_document.ShapeList, this, ZOrderCmd);

        /// <summary>
        /// Replace is ignored, so this always selects only this shape; in Word, passing false adds
        /// the shape to the current selection.
        /// </summary>
        public void Select(ref object Replace) => _document.Window.SelectionState.SelectShape(this);

        /// <summary>Puts the picture back into the text flow where it is anchored, under its name, and selects it.</summary>
        public InlineShape ConvertToInlineShape()
        {
            var inline = new InlineShapeClass(_document, Type == MsoShapeType.msoLinkedPicture ? WdInlineShapeType.wdInlineShapeLinkedPicture : WdInlineShapeType.wdInlineShapePicture)
            { Name = Name ?? "Picture", Width = Width, Height = Height, AlternativeText = AlternativeText, LockAspectRatio = LockAspectRatio, PictureFile = PictureFile ?? Fill.TextureName };
            InlineShapeClass.Copy((PictureFormatClass)PictureFormat, (PictureFormatClass)inline.PictureFormat);
            var at = new RangeClass(_document, Span.Start, Span.Start);
            Delete();
            InlineShapesClass.Place(_document, inline, at);
            inline.Select();
            return inline;
        }

        public float Rotation { get; set; }
        public WrapFormat WrapFormat { get; } = new WrapFormatClass();
        public int LockAnchor { get; set; }
        public WdRelativeHorizontalPosition RelativeHorizontalPosition { get; set; } = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionColumn;
        public WdRelativeHorizontalSize RelativeHorizontalSize { get; set; } = WdRelativeHorizontalSize.wdRelativeHorizontalSizePage;
        public WdRelativeVerticalPosition RelativeVerticalPosition { get; set; } = WdRelativeVerticalPosition.wdRelativeVerticalPositionParagraph;
        public WdRelativeVerticalSize RelativeVerticalSize { get; set; } = WdRelativeVerticalSize.wdRelativeVerticalSizePage;

        private float _originalWidth = -1, _originalHeight = -1;

        public void ScaleWidth(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom Scale = MsoScaleFrom.msoScaleFromTopLeft)
        {
            // The first scale call fixes the current size as the original; for a picture, Word
            // measures against the picture's original size.
            if (_originalWidth < 0) { _originalWidth = Width; _originalHeight = Height; }
            var width = (RelativeToOriginalSize == MsoTriState.msoTrue ? _originalWidth : Width) * Factor;
            Left -= Scale == MsoScaleFrom.msoScaleFromMiddle ? (width - Width) / 2 : Scale == MsoScaleFrom.msoScaleFromBottomRight ? width - Width : 0;
            Width = width;
        }

        public void ScaleHeight(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom Scale = MsoScaleFrom.msoScaleFromTopLeft)
        {
            if (_originalWidth < 0) { _originalWidth = Width; _originalHeight = Height; }
            var height = (RelativeToOriginalSize == MsoTriState.msoTrue ? _originalHeight : Height) * Factor;
            Top -= Scale == MsoScaleFrom.msoScaleFromMiddle ? (height - Height) / 2 : Scale == MsoScaleFrom.msoScaleFromBottomRight ? height - Height : 0;
            Height = height;
        }

        public void Delete()
        {
            _document.ShapeList.Remove(this);
            _document.Drop(Span, false);
        }
    }
}
