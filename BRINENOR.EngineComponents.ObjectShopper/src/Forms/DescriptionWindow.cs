/*
 * A pop-up form with a bold title label above a description label, both wrapping at 300 pixels.
 * The form sizes itself to its text and stays on top without taking focus. Callers set Title and
 * call SetDescription, then position and show it themselves, since the start position is manual.
 */
using System.Drawing;
using System.Windows.Forms;
using BRINENOR.EngineComponents.Common.Tags;

namespace BRINENOR.EngineComponents.ObjectShopper.Forms
{
    /// <summary>
    /// The pop-up that shows an item's whole title and description, with its meta tags on a "Tag:"
    /// line, when the mouse rests on the item's title or description.
    /// </summary>
    public class DescriptionWindow : Form
    {
        private const int MaxTextWidth = 300;
        private readonly Label titleLabel;
        private readonly Label descriptionLabel;

        public DescriptionWindow()
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            // GrowAndShrink lets the form shrink for short text as well as grow for long text,
            // following the panel's size.
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BackColor = SystemColors.Info;
            Padding = new Padding(4);

            var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill };
            // A maximum height of 0 means no height limit, so text wider than 300 pixels wraps
            // onto more lines instead of widening the form.
            titleLabel = new Label { AutoSize = true, MaximumSize = new Size(MaxTextWidth, 0), Font = new Font(Font, FontStyle.Bold) };
            descriptionLabel = new Label { AutoSize = true, MaximumSize = new Size(MaxTextWidth, 0) };
            panel.Controls.Add(titleLabel);
            panel.Controls.Add(descriptionLabel);
            Controls.Add(panel);
        }

        public string Title
        {
            get { return titleLabel.Text; }
            set { titleLabel.Text = value; }
        }

        public void SetDescription(string descriptionOnly, string metaTags)
        {
            descriptionLabel.Text = TagParser.DescriptionFormated(descriptionOnly, metaTags);
        }

        /// <summary>
        /// Returning true lets Show display the window without taking focus from the control under
        /// the mouse.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }
    }
}
