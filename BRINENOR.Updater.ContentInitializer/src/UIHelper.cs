/*
 * Builds each dialog on the spot, shows it modally and maps the outcome to a return value; the
 * using blocks dispose the form or dialog once that value is taken.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using BRINENOR.Updater.Administrator.View;
using BRINENOR.Updater.CommonLibrary.Product;

namespace BRINENOR.Updater.ContentInitializer
{
    /// <summary>
    /// The small dialogs the runner's commands ask the user with. A cancelled prompt gives null.
    /// </summary>
    public static class UIHelper
    {
        public static string PromptUserForProfileName(string profileName)
        {
            using (var form = new BaseForm { Text = "Profile name", FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen, ClientSize = new System.Drawing.Size(320, 64) })
            {
                var name = new TextBox { Text = profileName, Dock = DockStyle.Top };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                form.Controls.Add(ok);
                form.Controls.Add(name);
                // AcceptButton makes Enter confirm. Closing the window any other way yields Cancel
                // and so null, while an emptied box returns an empty string.
                form.AcceptButton = ok;
                return form.ShowDialog() == DialogResult.OK ? name.Text : null;
            }
        }

        public static string PromptUserForSelectedPath(string startPath)
        {
            // A null start path becomes an empty one before being assigned.
            using (var dialog = new FolderBrowserDialog { SelectedPath = startPath ?? string.Empty })
                return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : null;
        }

        /// <summary>Item1 tells whether the list was saved; Item2 is the list.</summary>
        public static Tuple<bool, List<string>> PromptUserForAuthorizationList()
        {
            using (var form = new AuthorizationListForm())
            {
                bool saved = form.ShowDialog() == DialogResult.OK;
                // The list is taken from the form even when it was not saved, and it is read
                // before the using block disposes the form.
                return Tuple.Create(saved, form.AuthorizedUserList);
            }
        }

        /// <summary>The program's name, version and whom it is registered to.</summary>
        public static void ShowAboutForm(Form owner)
        {
            // A null license is shown as unregistered; the name and version are those of the
            // assembly holding this class.
            License license = License.Load();
            AssemblyName name = Assembly.GetExecutingAssembly().GetName();
            string text = string.Format("{0}\nVersion {1}\n{2}", name.Name, name.Version,
                license == null ? "Unregistered" : "Registered to " + license.Company);
            MessageBox.Show(text, "About", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
