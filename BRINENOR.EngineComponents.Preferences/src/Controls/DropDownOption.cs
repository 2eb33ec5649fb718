namespace BRINENOR.EngineComponents.Preferences.Controls
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using Arguments;
    /// <summary>
    /// Defines a  <see cref="UserControl"/>
    /// </summary>
    public partial class DropDownOption : UserControl
    {
        /// <summary>
        /// Generated when value changes on combobox
        /// </summary>
        public event SelectedValueChangedHandler SelectedValueChanged;

        /// <summary>
        /// Represents the color of the border.
        /// </summary>
        private Color prevColor;

        /// <summary>
        /// Initializes a new instance of the DropDownOption class.
        /// </summary>
        public DropDownOption()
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
        /// Gets or sets SelectedItem
        /// </summary>
        public object SelectedItem
        {
            get
            {
                return this.valuesComboBox.SelectedItem;
            }

            set
            {
                this.valuesComboBox.SelectedItem = value;
            }
        }

        /// <summary>
        /// Gets the items of the combobox
        /// </summary>
        public DevExpress.XtraEditors.Controls.ComboBoxItemCollection Options
        {
            get
            {
                // This returns the combo box's own item collection, so items added through it
                // appear in the list directly.
                return this.valuesComboBox.Properties.Items;
            }
        }

        /// <summary>
        /// Sets the tooltip on CombobBox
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

            // Only the combo box shows the tooltip, not the title.
            tooltip.SetToolTip(this.valuesComboBox, message);
        }

        /// <summary>
        /// Raises the SelectedValueChanged event
        /// </summary>
        /// <param name="eventArgs">The event args</param>
        protected void OnSelectedValueChanged(ComboBoxOptionEventArgs eventArgs)
        {
            // The event is null when nothing has subscribed.
            if (this.SelectedValueChanged != null)
            {
                this.SelectedValueChanged(this, eventArgs);
            }
        }

        /// <summary>
        /// Selected index changed event of valuesComboBox
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The e event parameters</param>
        private void valuesComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Handlers receive the selected item object, not its index.
            this.OnSelectedValueChanged(new ComboBoxOptionEventArgs() { SelectedValue = this.valuesComboBox.SelectedItem });
        }

        /// <summary>
        /// Mouse enter event of valuesComboBox
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The e event parameters</param>
        private void valuesComboBox_MouseEnter(object sender, EventArgs e)
        {
            // The border colour is saved before it is overwritten, so leaving restores whatever
            // was set, including the designer's White.
            this.prevColor = this.valuesComboBox.Properties.Appearance.BorderColor;        
            // Silver stands out against the white border and background set in the designer.
            this.valuesComboBox.Properties.Appearance.BorderColor = Color.Silver;         
        }

        /// <summary>
        /// Mouse leave event of valuesCombobox
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The e event parameters</param>
        private void valuesComboBox_MouseLeave(object sender, EventArgs e)
        {
            // This restores only the colour saved by the last mouse enter.
            this.valuesComboBox.Properties.Appearance.BorderColor = this.prevColor;
        }
    }
}
