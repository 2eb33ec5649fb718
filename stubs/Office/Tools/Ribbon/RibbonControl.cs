// Stand-in for VSTO's clickable designer ribbon control: the host raises Click through PerformClick.
namespace Microsoft.Office.Tools.Ribbon
{
    public abstract class RibbonControl : RibbonComponent
    {
        public event RibbonControlEventHandler Click;

        /// <summary>What Office does when the user presses the control.</summary>
        public virtual void PerformClick() => Click?.Invoke(this, new RibbonControlEventArgs(this));
    }
}
