/*
 * A fixed-size notice with a single OK button. Its message names the licence file and the user
 * settings folder it is expected in, both read from License and ApplicationSettings when the form
 * is built.
 */
using System.Windows.Forms;
using BRINENOR.Updater.CommonLibrary;
using BRINENOR.Updater.CommonLibrary.Product;

namespace BRINENOR.Updater.Administrator.View
{
    /// <summary>
    /// Tells the user that the command needs a licence, and where the licence file is looked for.
    /// </summary>
    public class LicenseForm : BaseForm
    {
        public LicenseForm()
        {
            this.Text = "Unregistered";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new System.Drawing.Size(420, 120);
            // The button docks at the bottom, its DialogResult closes the form with OK, and Enter
            // presses it too.
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            this.Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(8),
                Text = string.Format("This command needs a licence. No licence file ({0}) was found in {1}.", License.LicenseFileName, ApplicationSettings.UserSettingsFolder)
            });
            this.Controls.Add(ok);
            this.AcceptButton = ok;
        }
    }
}
