/*
 * An option row built in code, with a bold upper-case title, a caption label and a number box
 * limited to 1 to 10. Every change of the box's value raises NumberChanged with the new number,
 * whether it was typed, spun or set through Value.
 */
namespace BRINENOR.EngineComponents.Preferences.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Arguments;

    /// <summary>An option row with a title, a caption and a number box, like the other option rows.</summary>
    public class NumberPickerOption : UserControl
    {
        public event NumberChangedHandler NumberChanged;

        private readonly DevExpress.XtraEditors.LabelControl titleLabel;
        private readonly Label optionLabel;
        private readonly NumericUpDown valueNumber;

        public NumberPickerOption()
        {
            // Layout is suspended while the children are added. ResumeLayout(false) then skips the
            // pending layout pass, leaving the fixed locations as given.
            SuspendLayout();
            titleLabel = new DevExpress.XtraEditors.LabelControl { Location = new Point(13, 5), Size = new Size(224, 23), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            titleLabel.Appearance.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            titleLabel.Appearance.ForeColor = SystemColors.MenuHighlight;
            titleLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            optionLabel = new Label { Location = new Point(13, 36), Size = new Size(160, 19) };
            valueNumber = new NumericUpDown { Location = new Point(177, 34), Size = new Size(60, 20), Minimum = 1, Maximum = 10, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            valueNumber.ValueChanged += valueNumber_ValueChanged;
            Controls.Add(valueNumber);
            Controls.Add(optionLabel);
            Controls.Add(titleLabel);
            MinimumSize = new Size(250, 0);
            Padding = new Padding(10, 2, 10, 2);
            Size = new Size(250, 60);
            ResumeLayout(false);
        }

        public string Title
        {
            get { return titleLabel.Text; }
            // The title is stored upper-cased, so reading Title back need not return the text that
            // was set. A null value throws here.
            set { titleLabel.Text = value.ToUpperInvariant(); }
        }

        public string Option
        {
            get { return optionLabel.Text; }
            set { optionLabel.Text = value; }
        }

        /// <summary>Kept within the box's range of 1 to 10.</summary>
        public int Value
        {
            get { return (int)valueNumber.Value; }
            // Out-of-range values are clamped instead of being passed on, where NumericUpDown
            // would throw. For example, 0 becomes 1 and 15 becomes 10.
            set { valueNumber.Value = Math.Max(valueNumber.Minimum, Math.Min(valueNumber.Maximum, value)); }
        }

        public void SetTooltip(string title, string message)
        {
            // Shows the message as an info balloon with the given title while the mouse rests on
            // the number box.
            var tooltip = new ToolTip
            {
                Active = true,
                IsBalloon = true,
                ToolTipTitle = title,
                ToolTipIcon = ToolTipIcon.Info
            };
            tooltip.SetToolTip(valueNumber, message);
        }

        private void valueNumber_ValueChanged(object sender, EventArgs e)
        {
            // Value is read back from the box, so the event carries the clamped whole number.
            NumberChanged?.Invoke(this, new NumberPickerOptionEventArgs { Value = Value });
        }
    }
}
