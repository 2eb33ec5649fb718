// Stand-in for a window's selection: nothing, slides, or shapes on a slide.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class SelectionClass : Selection
    {
        internal List<SlideClass> Slides = new List<SlideClass>();
        internal List<ShapeClass> Shapes = new List<ShapeClass>();

        public PpSelectionType Type { get; private set; } = PpSelectionType.ppSelectionNone;
        /// <summary>The slide its window shows; with nothing selected the slide range is that slide, as in the normal view.</summary>
        internal System.Func<SlideClass> Shown;

        public SlideRange SlideRange => new SlideRangeClass(Slides.Count == 0 && Shown?.Invoke() is SlideClass shown ? new List<SlideClass> { shown } : Slides);
        public ShapeRange ShapeRange => new ShapeRangeClass(Shapes);
        public TextRange TextRange => Shapes.Count > 0 ? Shapes[0].TextFrame.TextRange : new TextRangeClass();

        internal void Set(PpSelectionType type, List<SlideClass> slides, List<ShapeClass> shapes)
        {
            Type = type;
            Slides = slides;
            Shapes = shapes;
        }

        public void Unselect() => Set(PpSelectionType.ppSelectionNone, new List<SlideClass>(), new List<ShapeClass>());
    }
}
