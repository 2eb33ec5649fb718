using System.Drawing;
using ChartsCommon.ChartSystem;
using CommonLib;
using System;

namespace ChartsCommon.Classes
{
    /// <summary>
    /// This class is used to have x-lang scripted hardcoded things in excel,
    /// keeping the "dynamic" type out of the C++ code was the main reason
    /// </summary>
    public partial class CallDirector
    {
        private readonly Init _init;

        public CallDirector(Init init)
        {
            _init = init;
        }

        public Bitmap LoadImage(string imageName)
        {
            return _init.Facade.LoadImage(imageName);
        }

        public void ButtonClicked(string tag)
        {
            _init.Facade.ButtonClicked(tag);
        }

        /// <summary>
        /// Returns the enable state for a button, where true is enabled
        /// </summary>
        public bool GetEnable(string tag)
        {
            string enable = _init.Facade.GetEnableFromTag(tag);
            // Only whether the tag's setting equals "onChart", ignoring case, is passed on, so any
            // other value passes false.
            return ChartSelected(enable.Equals("onChart", StringComparison.OrdinalIgnoreCase));
        }
        
        public bool GetVisible(string tag)
        {
            string enable = _init.Facade.GetVisibleFromTag(tag);
            // This follows the same rule as GetEnable, using the tag's visibility setting.
            return ChartSelected(enable.Equals("onChart", StringComparison.OrdinalIgnoreCase));
        }

        public string GetContentForMenu(dynamic control)
        {
            // Invalidating makes the ribbon ask for this control's content again instead of
            // reusing what it returned before.
            _init.Ribbon.InvalidateControl(control.Id);
            return _init.Facade.GetContentForMenu(control.Tag);
        }
    }
}
