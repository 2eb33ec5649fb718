// Stand-in for a window's panes: the slide pane of the normal view.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class PanesClass : Panes
    {
        private readonly List<PaneClass> _list = new List<PaneClass>();

        internal PanesClass()
        {
            _list.Add(new PaneClass(this));
            Active = _list[0];
        }

        internal PaneClass Active { get; set; }

        public int Count => _list.Count;

        public IEnumerator GetEnumerator() => _list.ToList().GetEnumerator();
    }
}
