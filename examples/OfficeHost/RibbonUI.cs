using System;
using Microsoft.Office.Core;

namespace OfficeHost
{
    /// <summary>The ribbon object handed to onLoad: invalidating makes the window ask the callbacks again.</summary>
    public class RibbonUI : IRibbonUI
    {
        public event Action Invalidated;

        public void Invalidate() => Invalidated?.Invoke();
        public void InvalidateControl(string ControlID) => Invalidated?.Invoke();
        public void InvalidateControlMso(string ControlID) => Invalidated?.Invoke();
        public void ActivateTab(string ControlID) { }
        public void ActivateTabMso(string ControlID) { }
    }
}
