// Stand-in for Office's ribbon object handed to a ribbon's onLoad callback.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    [ComVisible(true)]
    public interface IRibbonUI
    {
        void Invalidate();
        void InvalidateControl(string ControlID);
        void InvalidateControlMso(string ControlID);
        void ActivateTab(string ControlID);
        void ActivateTabMso(string ControlID);
    }
}
