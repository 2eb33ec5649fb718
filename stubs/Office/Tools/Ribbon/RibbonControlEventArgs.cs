// Stand-in for VSTO's ribbon control event data.
using System;

namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonControlEventArgs : EventArgs
    {
        public RibbonControlEventArgs(RibbonControl control) { Control = control; }

        public RibbonControl Control { get; }
    }
}
