// Stand-in for a pane of a window; activating it makes it the window's active pane.

namespace Microsoft.Office.Interop.PowerPoint
{
    public class PaneClass : Pane
    {
        private readonly PanesClass _panes;

        internal PaneClass(PanesClass panes) { _panes = panes; }

        public void Activate() => _panes.Active = this;
    }
}
