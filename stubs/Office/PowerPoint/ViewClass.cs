// Stand-in for a window's view: the slide it shows (the first slide until another is chosen).
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ViewClass : View
    {
        private readonly PresentationClass _presentation;
        private readonly DocumentWindowClass _window;
        private SlideClass _current;

        internal ViewClass(PresentationClass presentation, DocumentWindowClass window)
        {
            _presentation = presentation;
            _window = window;
        }

        internal SlideClass Current
        {
            get
            {
                var slides = ((SlidesClass)_presentation.Slides).List;
                return _current != null && slides.Contains(_current) ? _current : slides.FirstOrDefault();
            }
            set => _current = value;
        }

        public object Slide { get => Current; set => Current = (SlideClass)value; }
        public PpViewType Type => _window.ViewType;
        public int Zoom { get; set; } = 100;
        public Microsoft.Office.Core.MsoTriState ZoomToFit { get; set; } = Microsoft.Office.Core.MsoTriState.msoTrue;

        public void GotoSlide(int Index) => _window.Select((SlideClass)_presentation.Slides[Index]);
    }
}
