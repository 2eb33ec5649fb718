// Stand-in for one pane of a window; one pane of the window is active at a time.
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class PaneClass : Pane
    {
        private readonly List<PaneClass> _siblings;

        internal PaneClass(List<PaneClass> siblings, PpViewType viewType)
        {
            _siblings = siblings;
            ViewType = viewType;
        }

        public PpViewType ViewType { get; }
        public MsoTriState Active { get; private set; }

        public void Activate()
        {
            foreach (var pane in _siblings) pane.Active = MsoTriState.msoFalse;
            Active = MsoTriState.msoTrue;
        }
    }
}
