// Stand-in for VSTO's ribbon load event data.
using System;
using Microsoft.Office.Core;

namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonUIEventArgs : EventArgs
    {
        public RibbonUIEventArgs(IRibbonUI ribbonUI) { RibbonUI = ribbonUI; }

        public IRibbonUI RibbonUI { get; }
    }
}
