// Stand-in for a window's panes: the thumbnails and the slide, in normal view.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class PanesClass : Panes
    {
        private readonly List<PaneClass> _panes;

        internal PanesClass(List<PaneClass> panes) { _panes = panes; }

        public int Count => _panes.Count;
        public Pane this[int Index] => _panes[Index - 1];
        public IEnumerator GetEnumerator() => _panes.GetEnumerator();
    }
}
