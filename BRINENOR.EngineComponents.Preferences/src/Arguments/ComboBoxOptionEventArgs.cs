namespace BRINENOR.EngineComponents.Preferences.Arguments
{
    using System;
    /// <summary>
    /// Arguments for DropDownOption events
    /// </summary>
    public class ComboBoxOptionEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the selected value
        /// </summary>
        public object SelectedValue { get; set; }
    }
}
