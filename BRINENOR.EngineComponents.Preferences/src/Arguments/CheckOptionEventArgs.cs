namespace BRINENOR.EngineComponents.Preferences.Arguments
{
    using System;
    /// <summary>
    /// Defines the event arguments for a CheckBoxOption
    /// </summary>
    public class CheckOptionEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether it is checked
        /// </summary>
        public bool Checked { get; set; }
    }
}
