using System.Windows.Forms;

namespace VALSAFEN.ExcelRegnskabAddIn
{
    /// <summary>
    /// The progress window RunSettingsSheet shows while it runs its commands: one step per
    /// UpdateValue, count + 1 steps in all (one per command and a last one when they are done).
    /// </summary>
    public class Loading : Form
    {
        private readonly ProgressBar progressBar;

        public Loading(int count)
        {
            Text = "Henter data";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(320, 40);
            ControlBox = false;
            ShowInTaskbar = false;
            progressBar = new ProgressBar { Dock = DockStyle.Fill, Minimum = 0, Maximum = count + 1 };
            Controls.Add(progressBar);
        }

        public void UpdateValue()
        {
            if (progressBar.Value < progressBar.Maximum)
            {
                progressBar.Value++;
            }
            Refresh();
        }
    }
}
