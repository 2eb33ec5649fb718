// Stand-in for a slide in memory: shapes, tags, layout; index and number from its place in the presentation.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class SlideClass : Slide
    {
        internal readonly PresentationClass Presentation;

        internal SlideClass(PresentationClass presentation)
        {
            Presentation = presentation;
            SlideID = presentation.NextSlideId++;
            Name = "Slide" + SlideID;
            Shapes = new ShapesClass(this);
        }

        public int SlideID { get; }
        public int SlideIndex => ((SlidesClass)Presentation.Slides).List.IndexOf(this) + 1;
        public int SlideNumber => SlideIndex;
        public string Name { get; set; }
        public Shapes Shapes { get; }
        public Tags Tags { get; } = new TagsClass();
        public PpSlideLayout Layout { get; set; } = PpSlideLayout.ppLayoutBlank;
        public CustomLayout CustomLayout { get; set; }
        public Presentation Parent => Presentation;

        /// <summary>The speaker notes' text.</summary>
        public string Notes { get; set; } = "";

        public SlideRange NotesPage => new SlideRangeClass(new System.Collections.Generic.List<SlideClass> { this });

        public void Delete()
        {
            ((SlidesClass)Presentation.Slides).List.Remove(this);
            Presentation.Saved = MsoTriState.msoFalse;
        }

        public SlideRange Duplicate()
        {
            var copy = new SlideClass(Presentation) { Layout = Layout, CustomLayout = CustomLayout, Notes = Notes };
            ((TagsClass)Tags).CopyTo((TagsClass)copy.Tags);
            foreach (ShapeClass shape in Shapes) ((ShapesClass)copy.Shapes).Adopt(shape.Copy());
            ((SlidesClass)Presentation.Slides).Insert(SlideIndex + 1, copy);
            return new SlideRangeClass(new System.Collections.Generic.List<SlideClass> { copy });
        }

        public void Select() => Presentation.Window.Select(this);

        public void MoveTo(int toPos)
        {
            var list = ((SlidesClass)Presentation.Slides).List;
            list.Remove(this);
            list.Insert(toPos - 1, this);
        }
    }
}
