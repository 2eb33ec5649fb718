// Stand-in for VSTO's designer ribbon base: its tabs, and the Load/Close events the host raises.
using System;
using System.ComponentModel;
using Microsoft.Office.Core;

namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonBase : Component, IRibbonExtension
    {
        public RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
            Tabs = new RibbonItemCollection<RibbonTab>(null);
            factory?.Ribbons.Add(this);
        }

        public RibbonFactory Factory { get; }
        public string Name { get; set; }
        public string RibbonType { get; set; }
        public RibbonItemCollection<RibbonTab> Tabs { get; }
        public IRibbonUI RibbonUI { get; private set; }

        public event RibbonUIEventHandler Load;
        public event EventHandler Close;

        /// <summary>What Office does once the ribbon is shown.</summary>
        public void PerformLoad(IRibbonUI ribbonUI)
        {
            RibbonUI = ribbonUI;
            Load?.Invoke(this, new RibbonUIEventArgs(ribbonUI));
        }

        public void PerformClose() => Close?.Invoke(this, EventArgs.Empty);
    }
}
