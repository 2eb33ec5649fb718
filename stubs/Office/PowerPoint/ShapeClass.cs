// Stand-in for a shape in memory: kind, place and size, name, alternative text, text, tags, picture file.
using System;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ShapeClass : Shape, ISized
    {
        internal ShapeClass(MsoShapeType type, string kind)
        {
            Type = type;
            Kind = kind;
            TextFrame = new TextFrameClass();
            Adjustments = new AdjustmentsClass(AutoShapeType);
            PictureFormat = new PictureFormatClass(this);
            PlaceholderFormat = new PlaceholderFormatClass(this);
            TextFrame2 = new TextFrame2Class(TextFrame.TextRange);
        }

        internal string Kind { get; }
        internal string PictureFile { get; set; }
        internal string PlaceholderType { get; set; }
        private MsoAutoShapeType _autoShapeType = MsoAutoShapeType.msoShapeNotPrimitive;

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
        public MsoTriState LockAspectRatio { get; set; } = MsoTriState.msoFalse;
        public PictureFormat PictureFormat { get; }
        public PlaceholderFormat PlaceholderFormat { get; }
        public float Rotation { get; set; }
        public TextFrame2 TextFrame2 { get; }
        public int ZOrderPosition => ((ShapesClass)((dynamic)Parent).Shapes).List.IndexOf(this) + 1;

        public int Id { get; internal set; }
        public string Name { get; set; }
        public string AlternativeText { get; set; } = "";
        public MsoShapeType Type { get; internal set; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public MsoTriState HasTextFrame => Type == MsoShapeType.msoPicture || Type == MsoShapeType.msoLinkedPicture ? MsoTriState.msoFalse : MsoTriState.msoTrue;
        public TextFrame TextFrame { get; }
        public Tags Tags { get; } = new TagsClass();
        public object Parent { get; internal set; }

        public void Delete() => ((ShapesClass)((dynamic)Parent).Shapes).List.Remove(this);

        public void Select(MsoTriState Replace = MsoTriState.msoTrue)
        {
            if (Parent is SlideClass slide) slide.Presentation.Window.Select(this, Replace == MsoTriState.msoTrue);
        }

        /// <summary>Scales the width (and the height, when the aspect ratio is locked) around the given corner.</summary>
        public void ScaleWidth(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft)
        {
            var width = Width * Factor;
            var height = LockAspectRatio == MsoTriState.msoTrue ? Height * Factor : Height;
            var anchor = fScale == MsoScaleFrom.msoScaleFromMiddle ? 0.5f : fScale == MsoScaleFrom.msoScaleFromBottomRight ? 1f : 0f;
            Left -= (width - Width) * anchor;
            Top -= (height - Height) * anchor;
            Width = width;
            Height = height;
        }

        /// <summary>Moves the shape in its slide's stacking order (the shapes list, back to front).</summary>
        public void ZOrder(MsoZOrderCmd ZOrderCmd)
        {
            var list = ((ShapesClass)((dynamic)Parent).Shapes).List;
            var at = list.IndexOf(this);
            list.RemoveAt(at);
            switch (ZOrderCmd)
            {
                case MsoZOrderCmd.msoBringToFront: list.Add(this); break;
                case MsoZOrderCmd.msoSendToBack: list.Insert(0, this); break;
                case MsoZOrderCmd.msoBringForward: list.Insert(Math.Min(at + 1, list.Count), this); break;
                case MsoZOrderCmd.msoSendBackward: list.Insert(Math.Max(at - 1, 0), this); break;
                default: list.Insert(at, this); break;
            }
        }

        void Shape.Copy() => Clipboard.Copy(Copy());

        internal ShapeClass Copy()
        {
            var copy = new ShapeClass(Type, Kind)
            {
                Name = Name, AlternativeText = AlternativeText, Left = Left, Top = Top, Width = Width, Height = Height,
                PictureFile = PictureFile, PlaceholderType = PlaceholderType, AutoShapeType = AutoShapeType
            };
            copy.TextFrame.TextRange.Text = TextFrame.TextRange.Text;
            copy.LockAspectRatio = LockAspectRatio;
            copy.Rotation = Rotation;
            ((TagsClass)Tags).CopyTo((TagsClass)copy.Tags);
            return copy;
        }
    }
}
