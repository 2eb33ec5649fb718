// Stand-in for a range of slides; single-slide members act on its first slide, as PowerPoint's do on one. A slide's
// notes page is such a range with shapes of its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class SlideRangeClass : SlideRange
    {
        internal readonly List<SlideClass> List;

        private readonly ShapesClass _notesShapes;

        internal SlideRangeClass(List<SlideClass> slides, bool notesPage = false)
        {
            List = slides;
            if (notesPage) _notesShapes = new ShapesClass(this);
        }

        private SlideClass First => List.FirstOrDefault() ?? throw new InvalidOperationException("The range holds no slide.");

        public int Count => List.Count;
        public Slide this[object Index] => List[Convert.ToInt32(Index) - 1];
        public int SlideID => First.SlideID;
        public int SlideIndex => First.SlideIndex;
        public string Name { get => First.Name; set => First.Name = value; }
        public Shapes Shapes => _notesShapes ?? First.Shapes;
        public Tags Tags => First.Tags;

        public void Delete()
        {
            foreach (var slide in List) slide.Delete();
        }

        public void Select()
        {
            if (List.Count > 0) First.Select();
        }

        public IEnumerator GetEnumerator() => List.GetEnumerator();
    }
}
