/*
 * Shows the given file names in a list under a question label, with Yes and No buttons whose
 * DialogResult closes the form; Show runs it modally and turns that result into a bool.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace BRINENOR.Updater.Administrator.View
{
    /// <summary>
    /// Lists the files that would be overwritten and asks Yes (overwrite) or No.
    /// </summary>
    public class OverwriteConfirmationForm : BaseForm, IOverwriteConfirmationView
    {
        public OverwriteConfirmationForm(List<string> files)
        {
            this.Text = "Confirm file replace";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new System.Drawing.Size(380, 260);
            var list = new ListBox { Dock = DockStyle.Fill, DataSource = files };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            // With right-to-left flow the first button added sits at the right edge, so No ends up
            // to the right of Yes.
            buttons.Controls.Add(new Button { Text = "No", DialogResult = DialogResult.No });
            buttons.Controls.Add(new Button { Text = "Yes", DialogResult = DialogResult.Yes });
            this.Controls.Add(list);
            this.Controls.Add(new Label { Dock = DockStyle.Top, Text = "These files already exist. Overwrite them?", Height = 24 });
            this.Controls.Add(buttons);
        }

        /// <summary>
        /// Because new only hides Form.Show, a call through a Form-typed reference opens the window
        /// non-modally instead; closing by the title bar gives false.
        /// </summary>
        public new bool Show()
        {
            return ShowDialog() == DialogResult.Yes;
        }
    }
}
