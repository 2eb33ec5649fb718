namespace BRINENOR.EngineComponents.Preferences.Arguments
{
    using System;
    /// <summary>
    /// Arguments for number picker option events
    /// </summary>
    public class NumberPickerOptionEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the selected number
        /// </summary>
        public int Value { get; set; }
    }
}
