// Stand-in for a shape in memory: kind, place and size, name, alternative text, text, tags, picture file, fill,
// crop, auto shape type and adjustments, placeholder type, z-order within its slide. A picture also takes
// PowerPoint's built-in picture commands: the crop tool, fit and fill in its frame, and compression.
using System;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ShapeClass : Shape
    {
        private MsoAutoShapeType _autoShapeType = MsoAutoShapeType.msoShapeNotPrimitive;
        private float _originalWidth = -1, _originalHeight = -1;

        internal ShapeClass(MsoShapeType type, string kind)
        {
            Type = type;
            Kind = kind;
            TextFrame = new TextFrameClass();
            PictureFormat = new PictureFormatClass(() => Width, () => Height);
            TextFrame2 = new TextFrame2Class(() => TextFrame.TextRange.Text, text => TextFrame.TextRange.Text = text);
            // A picture's frame is a rectangle until its shape is changed.
            if (type == MsoShapeType.msoPicture || type == MsoShapeType.msoLinkedPicture) _autoShapeType = MsoAutoShapeType.msoShapeRectangle;
        }

        internal string Kind { get; }

        /// <summary>The file holding the picture's bytes.</summary>
        public string PictureFile { get; internal set; }

        /// <summary>Whether the picture is in the crop tool (its crop handles shown).</summary>
        public bool InCropMode => ((PictureFormatClass)PictureFormat).InCropMode;
        internal PpPlaceholderType? Placeholder { get; set; }

        public int Id { get; internal set; }
        public string Name { get; set; }
        public string AlternativeText { get; set; } = "";
        public MsoShapeType Type { get; internal set; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float Rotation { get; set; }
        public MsoTriState LockAspectRatio { get; set; } = MsoTriState.msoFalse;
        /// <summary>
        /// A chart gets msoTrue here, since only a picture file rules out a text frame; in
        /// PowerPoint a chart has no text frame.
        /// </summary>
        public MsoTriState HasTextFrame => PictureFile != null ? MsoTriState.msoFalse : MsoTriState.msoTrue;
        public TextFrame TextFrame { get; }
        public MsoTriState HasChart => Chart != null ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        public Excel.Chart Chart { get; internal set; }
        public TextFrame2 TextFrame2 { get; }
        public Tags Tags { get; } = new TagsClass();
        public object Parent { get; internal set; }
        public FillFormat Fill { get; } = new FillFormatClass();
        public PictureFormat PictureFormat { get; }
        public Adjustments Adjustments { get; private set; } = new AdjustmentsClass();

        public MsoAutoShapeType AutoShapeType
        {
            get => Type == MsoShapeType.msoAutoShape || Type == MsoShapeType.msoPicture || Type == MsoShapeType.msoLinkedPicture
                || Type == MsoShapeType.msoPlaceholder && PictureFile == null ? _autoShapeType : MsoAutoShapeType.msoShapeMixed;
            set
            {
                _autoShapeType = value;
                Adjustments = value == MsoAutoShapeType.msoShapeRoundedRectangle ? new AdjustmentsClass(0.16667f) : new AdjustmentsClass();
            }
        }

        /// <summary>
        /// A shape that is not a placeholder throws InvalidOperationException in this stub, while
        /// PowerPoint raises a COMException.
        /// </summary>
        public PlaceholderFormat PlaceholderFormat => Placeholder.HasValue
            ? new PlaceholderFormatClass(Placeholder.Value, PictureFile != null ? MsoShapeType.msoPicture : MsoShapeType.msoAutoShape)
            : throw new InvalidOperationException("This shape is not a placeholder.");

        private ShapesClass Owner => (ShapesClass)((dynamic)Parent).Shapes;

        public int ZOrderPosition => Owner.List.IndexOf(this) + 1;

        public void ZOrder(MsoZOrderCmd ZOrderCmd) => ZOrderList.Move(Owner.List, this, ZOrderCmd);

        /// <summary>With the aspect ratio locked the other side is scaled alike.</summary>
        public void ScaleWidth(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft)
        {
            Remember();
            var width = (RelativeToOriginalSize == MsoTriState.msoTrue ? _originalWidth : Width) * Factor;
            var height = LockAspectRatio == MsoTriState.msoTrue ? Height * width / Width : Height;
            Resize(width, height, fScale);
        }

        public void ScaleHeight(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft)
        {
            Remember();
            var height = (RelativeToOriginalSize == MsoTriState.msoTrue ? _originalHeight : Height) * Factor;
            var width = LockAspectRatio == MsoTriState.msoTrue ? Width * height / Height : Width;
            Resize(width, height, fScale);
        }

        private void Resize(float width, float height, MsoScaleFrom from)
        {
            var share = from == MsoScaleFrom.msoScaleFromMiddle ? 0.5f : from == MsoScaleFrom.msoScaleFromBottomRight ? 1 : 0;
            Left -= (width - Width) * share;
            Top -= (height - Height) * share;
            Width = width;
            Height = height;
        }

        /// <summary>A picture's original size is its size when it was placed.</summary>
        private void Remember()
        {
            if (_originalWidth < 0) { _originalWidth = Width; _originalHeight = Height; }
        }

        internal void PlacedAt(float width, float height)
        {
            _originalWidth = width;
            _originalHeight = height;
        }

        public void Delete() => Owner.List.Remove(this);

        /// <summary>A built-in picture command on this picture (see PictureCommands).</summary>
        internal void PictureCommand(string idMso) =>
            PictureCommands.Execute(idMso, (PictureFormatClass)PictureFormat, PictureFile, Type == MsoShapeType.msoLinkedPicture ? null : (Action<string>)(file => PictureFile = file));

        public void Select(MsoTriState Replace = MsoTriState.msoTrue)
        {
            if (Parent is SlideClass slide) slide.Presentation.Window.Select(this, Replace == MsoTriState.msoTrue);
        }

        /// <summary>
        /// This stub copies into the application object's Clipboard property rather than the
        /// Windows clipboard, and copies nothing for a shape that is not on a slide.
        /// </summary>
        public void Copy()
        {
            if (Parent is SlideClass slide) slide.Presentation.App.Clipboard = new ShapeRangeClass(new System.Collections.Generic.List<ShapeClass> { Copy(true) });
        }

        internal ShapeClass Copy(bool keepName)
        {
            var copy = new ShapeClass(Type, Kind)
            {
                Name = keepName ? Name : null, AlternativeText = AlternativeText, Left = Left, Top = Top, Width = Width, Height = Height,
                Rotation = Rotation, LockAspectRatio = LockAspectRatio, PictureFile = PictureFile, Placeholder = Placeholder
            };
            copy._autoShapeType = _autoShapeType;
            copy.Adjustments = Adjustments;
            copy._originalWidth = _originalWidth;
            copy._originalHeight = _originalHeight;
            copy.TextFrame.TextRange.Text = TextFrame.TextRange.Text;
            var crop = (PictureFormatClass)PictureFormat;
            copy.PictureFormat.CropLeft = crop.CropLeft;
            copy.PictureFormat.CropRight = crop.CropRight;
            copy.PictureFormat.CropTop = crop.CropTop;
            copy.PictureFormat.CropBottom = crop.CropBottom;
            if (Fill.Type == MsoFillType.msoFillPicture) copy.Fill.UserPicture(Fill.TextureName);
            ((TagsClass)Tags).CopyTo((TagsClass)copy.Tags);
            return copy;
        }
    }
}
