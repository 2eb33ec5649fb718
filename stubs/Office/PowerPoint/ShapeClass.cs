// Stand-in for a shape in memory: kind, place and size, name, alternative text, text, tags, picture file.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ShapeClass : Shape
    {
        internal ShapeClass(MsoShapeType type, string kind)
        {
            Type = type;
            Kind = kind;
            TextFrame = new TextFrameClass();
        }

        internal string Kind { get; }
        internal string PictureFile { get; set; }
        internal string PlaceholderType { get; set; }
        internal MsoAutoShapeType AutoShapeType { get; set; } = MsoAutoShapeType.msoShapeNotPrimitive;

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
        public MsoTriState HasChart => Chart != null ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        public Excel.Chart Chart { get; internal set; }
        public Tags Tags { get; } = new TagsClass();
        public object Parent { get; internal set; }

        public void Delete() => ((ShapesClass)((dynamic)Parent).Shapes).List.Remove(this);

        public void Select(MsoTriState Replace = MsoTriState.msoTrue)
        {
            if (Parent is SlideClass slide) slide.Presentation.Window.Select(this, Replace == MsoTriState.msoTrue);
        }

        internal ShapeClass Copy()
        {
            var copy = new ShapeClass(Type, Kind)
            {
                Name = Name, AlternativeText = AlternativeText, Left = Left, Top = Top, Width = Width, Height = Height,
                PictureFile = PictureFile, PlaceholderType = PlaceholderType, AutoShapeType = AutoShapeType
            };
            copy.TextFrame.TextRange.Text = TextFrame.TextRange.Text;
            ((TagsClass)Tags).CopyTo((TagsClass)copy.Tags);
            return copy;
        }
    }
}
