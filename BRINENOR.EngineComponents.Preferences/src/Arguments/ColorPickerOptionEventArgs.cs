namespace BRINENOR.EngineComponents.Preferences.Arguments
{
    using System;
    using System.Drawing;
    /// <summary>
    /// Arguemnts for ColorPickerOption
    /// </summary>
    public class ColorPickerOptionEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the selected color
        /// </summary>
        public Color Color { get; set; }
    }
}
