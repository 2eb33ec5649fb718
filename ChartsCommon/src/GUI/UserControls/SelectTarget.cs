/*
 * Offers a folder box with a browse button and a name box, and joins the two into one path.
 */
using System.IO;
using System.Windows.Forms;

namespace ChartsCommon.GUI.UserControls
{
    /// <summary>
    /// Chooses the folder the template is saved as: a folder picked by browsing and the template's
    /// name in it.
    /// </summary>
    public class SelectTarget : UserControl
    {
        private readonly TextBox _folder = new TextBox { Width = 300 };
        private readonly TextBox _name = new TextBox { Width = 200 };

        public SelectTarget()
        {
            var panel = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
            var browse = new Button { Text = "...", AutoSize = true };
            browse.Click += (sender, args) =>
            {
                // The dialog opens at the typed folder and writes the choice back only on OK. The
                // using block disposes the dialog after each click.
                using (var dialog = new FolderBrowserDialog { SelectedPath = _folder.Text })
                    if (dialog.ShowDialog(this) == DialogResult.OK) _folder.Text = dialog.SelectedPath;
            };
            panel.Controls.Add(new Label { Text = "Folder", AutoSize = true });
            panel.Controls.Add(_folder);
            panel.Controls.Add(browse);
            panel.Controls.Add(new Label { Text = "Name", AutoSize = true });
            panel.Controls.Add(_name);
            Controls.Add(panel);
            AutoSize = true;
        }


        public string GetPath()
        {
            // Path.Combine does not check either box. An empty folder gives just the name, and a
            // rooted name such as C:\x replaces the folder entirely.
            return Path.Combine(_folder.Text, _name.Text);
        }
    }
}
