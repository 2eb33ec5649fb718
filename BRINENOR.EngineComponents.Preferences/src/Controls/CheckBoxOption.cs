namespace BRINENOR.EngineComponents.Preferences.Controls
{
    using System;
    using System.Windows.Forms;
    using Arguments;
    /// <summary>
    /// Defines a user control that represents a check box option <see cref="UserControl"/>
    /// </summary>
    public partial class CheckBoxOption : UserControl
    {
        /// <summary>
        /// Occurs when the check state has changed.
        /// </summary>
        public event ValueChangedHandler ValueChanged;

        /// <summary>
        /// The option.
        /// </summary>
        private string option;

        /// <summary>
        /// The option when checked.
        /// </summary>
        private string optionChecked;

        /// <summary>
        /// Initializes a new instance of the CheckBoxOption class.
        /// </summary>
        public CheckBoxOption()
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
                // The label always holds upper-case text, so the getter returns that rather than
                // the value set. A null value throws.
                this.titleLabel.Text = value.ToUpperInvariant();
            }
        }

        /// <summary>
        /// Gets or sets option
        /// </summary>
        public string Option
        {
            get
            {
                return this.option;
            }

            set
            {
                this.option = value;
                // The caption changes even while checked. The checked caption comes back on the
                // next check change.
                this.valueCheckBox.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets OptionChecked
        /// </summary>
        public string OptionChecked
        {
            get
            {
                return this.optionChecked;
            }

            set
            {
                this.optionChecked = value;
                // While unchecked, the caption stays the Option text and the new value shows on
                // the next check.
                if (this.Checked)
                    this.valueCheckBox.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it is checked
        /// </summary>
        public bool Checked
        {
            get
            {
                return this.valueCheckBox.Checked;
            }

            set
            {
                this.valueCheckBox.Checked = value;
                if (value && !string.IsNullOrEmpty(this.OptionChecked))
                    this.valueCheckBox.Text = this.OptionChecked;
            }
        }

        /// <summary>
        /// Sets the tooltip on check box
        /// </summary>
        /// <param name="title">The title</param>
        /// <param name="message">The tooltip</param>
        public void SetTooltip(string title, string message)
        {
            var tooltip = new ToolTip()
                          {
                              Active = true,
                              IsBalloon = true,
                              ToolTipTitle = title,
                              ToolTipIcon = ToolTipIcon.Info
                          };

            // The tooltip shows over the check box only, not over the title label.
            tooltip.SetToolTip(this.valueCheckBox, message);
        }

        /// <summary>
        /// Raises the ValueChanged event
        /// </summary>
        /// <param name="eventArgs">The event args</param>
        protected void OnValueChanged(CheckOptionEventArgs eventArgs)
        {
            // The event is null when nothing has subscribed.
            if (this.ValueChanged != null)
            {
                this.ValueChanged(this, eventArgs);
            }
        }

        #region Hook events

        /// <summary>
        /// Checked changed event of valueCheckBox
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The e event parameters</param>
        private void valueCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The caption is reset to Option first, so unchecking or an empty OptionChecked falls
            // back to the plain caption.
            this.valueCheckBox.Text = this.Option;
            if (this.Checked && !string.IsNullOrEmpty(this.OptionChecked))
            {
                this.valueCheckBox.Text = this.OptionChecked;
            }

            // This is raised after the caption is updated, so handlers see the final text.
            this.OnValueChanged(new CheckOptionEventArgs() { Checked = this.Checked });
        }

        #endregion
    }
}
