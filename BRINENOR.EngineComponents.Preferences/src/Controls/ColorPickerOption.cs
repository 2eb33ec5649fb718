namespace BRINENOR.EngineComponents.Preferences.Controls
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using Arguments;
    /// <summary>
    /// Defines a user control that represents a color picker option <see cref="UserControl"/>
    /// </summary>
    public partial class ColorPickerOption : UserControl
    {
     
        /// <summary>
        /// Color changed event of valueColorPicker
        /// </summary>
        public event ColorChangedHandler ColorChanged;

        /// <summary>
        /// Initializes a new instance of the ColorPickerOption class.
        /// </summary>
        public ColorPickerOption()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets title
        /// </summary>
        public string Title
        {
            get
            {
                return this.titleLabel.Text;
            }

            set
            {
                // The label is stored upper-cased, so the getter returns upper-case text. A null
                // value throws.
                this.titleLabel.Text = value.ToUpperInvariant();
            }
        }

        /// <summary>
        /// Gets or sets color
        /// </summary>
        public Color Color
        {
            get
            {
                // Color reads and writes the picker directly, and this control keeps no copy of
                // its own.
                return this.valueColorPicker.Color;
            }

            set
            {
                this.valueColorPicker.Color = value;
            }
        }

        /// <summary>
        /// Sets the tooltip
        /// </summary>
        /// <param name="title">The title of the message</param>
        /// <param name="message">The message</param>
        public void SetTooltip(string title, string message)
        {
            ToolTip tooltip = new ToolTip()
            {
                Active = true,
                IsBalloon = true,
                ToolTipTitle = title,
                ToolTipIcon = ToolTipIcon.Info
            };

            // Only the picker shows the tooltip; hovering over the title shows nothing.
            tooltip.SetToolTip(this.valueColorPicker, message);
        }

        /// <summary>
        /// On color changed
        /// </summary>
        /// <param name="eventArgs">The event arguments</param>
        protected void OnColorChanged(ColorPickerOptionEventArgs eventArgs)
        {
            // The event is null when nothing has subscribed.
            if (this.ColorChanged != null)
            {
                this.ColorChanged(this, eventArgs);
            }
        }

        /// <summary>
        /// Selected color changed event of ColorPickerOption
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The e event handler</param>
        private void valueColorPicker_SelectedColorChanged(object sender, EventArgs e)
        {
            // The colour is read back from the picker when the event fires, so handlers get its
            // current value rather than a cached one.
            this.OnColorChanged(new ColorPickerOptionEventArgs() { Color = this.Color });
        }

  
    }
}
