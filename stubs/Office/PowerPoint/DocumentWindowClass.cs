// Stand-in for a presentation's window: its view (the slide shown) and its selection.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class DocumentWindowClass : DocumentWindow
    {
        private readonly PresentationClass _presentation;
        internal readonly SelectionClass SelectionState;

        internal DocumentWindowClass(PresentationClass presentation)
        {
            _presentation = presentation;
            SelectionState = new SelectionClass();
            View = new ViewClass(presentation, this);
            SelectionState.Shown = () => ((ViewClass)View).Current;
            _panes.Add(new PaneClass(_panes, PpViewType.ppViewThumbnails));
            _panes.Add(new PaneClass(_panes, PpViewType.ppViewSlide));
            _panes[1].Activate();
        }

        private readonly List<PaneClass> _panes = new List<PaneClass>();

        public Panes Panes => new PanesClass(_panes);

        public Pane ActivePane => _panes.Find(pane => pane.Active == Microsoft.Office.Core.MsoTriState.msoTrue);

        /// <summary>
        /// Closing the presentation's first window closes the presentation even if other windows
        /// are open, and closing any other window does nothing; PowerPoint closes just that window.
        /// </summary>
        public void Close()
        {
            if (_presentation.Window == this) _presentation.Close();
        }

        public string Caption => _presentation.Name;
        public Presentation Presentation => _presentation;
        public View View { get; }
        public Selection Selection => SelectionState;
        public PpViewType ViewType { get; set; } = PpViewType.ppViewNormal;
        public PpWindowState WindowState { get; set; } = PpWindowState.ppWindowNormal;
        /// <summary>
        /// Always 0 here, not a real window handle as in PowerPoint.
        /// </summary>
        public int HWND => 0;

        public void Activate() => _presentation.App.Active = _presentation;

        internal void Select(SlideClass slide)
        {
            ((ViewClass)View).Current = slide;
            SelectionState.Set(PpSelectionType.ppSelectionSlides, new List<SlideClass> { slide }, new List<ShapeClass>());
            _presentation.App.SelectionChanged(SelectionState);
        }

        internal void Select(ShapeClass shape, bool replace)
        {
            var shapes = replace ? new List<ShapeClass>() : new List<ShapeClass>(SelectionState.Shapes);
            shapes.Add(shape);
            var slide = (SlideClass)shape.Parent;
            ((ViewClass)View).Current = slide;
            SelectionState.Set(PpSelectionType.ppSelectionShapes, new List<SlideClass> { slide }, shapes);
            _presentation.App.SelectionChanged(SelectionState);
        }
    }
}
