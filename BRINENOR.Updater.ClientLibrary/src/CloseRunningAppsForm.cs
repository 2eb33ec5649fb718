using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BRINENOR.Updater.CommonLibrary.Resources;

namespace BRINENOR.Updater.ClientLibrary
{
    /// <summary>
    /// Asks the user to close the running applications an update needs closed. ContinueUpdate is
    /// true when the user closed them and chose to go on, false when the update is cancelled.
    /// </summary>
    public class CloseRunningAppsForm : Form
    {
        public CloseRunningAppsForm(List<string> runningApps)
        {
            Text = SDResourceProvider.Instance.UpdateResourceText.ReceivingUpdate;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 160);
            TopMost = true;

            var message = new Label
            {
                Text = "Please close these applications to continue the update:\n\n" + string.Join("\n", runningApps),
                Location = new Point(12, 12),
                Size = new Size(336, 100)
            };
            var continueButton = new Button { Text = SDResourceProvider.Instance.CommonResourceText.Ok, DialogResult = DialogResult.OK, Location = new Point(192, 122) };
            var cancelButton = new Button { Text = SDResourceProvider.Instance.CommonResourceText.Cancel, DialogResult = DialogResult.Cancel, Location = new Point(273, 122) };
            Controls.AddRange(new Control[] { message, continueButton, cancelButton });
            AcceptButton = continueButton;
            CancelButton = cancelButton;
        }

        public bool ContinueUpdate
        {
            get { return DialogResult == DialogResult.OK; }
        }
    }
}
