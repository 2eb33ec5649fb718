/*
 * A dialog that edits a ClientConnection's profile name and its default connection settings. The
 * constructor fills a two-column table from the current values, with one label and editor per row.
 * OK checks that the source parses as an absolute URI, and only then writes every field back and
 * closes with DialogResult.OK. Cancel or closing the window leaves the connection unchanged,
 * because nothing is written before that check passes.
 */
using System;
using System.Windows.Forms;
using BRINENOR.Updater.Administrator.View;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;

namespace BRINENOR.Updater.Administrator
{
    /// <summary>
    /// Edits a profile's name and its default connection: where the content is published and
    /// read (a folder, FTP, HTTP, SharePoint or Azure address), with the sign-in and encryption.
    /// The connection is changed only on OK.
    /// </summary>
    public class EditProfileForm : BaseForm
    {
        private readonly ClientConnection connection;
        private readonly TextBox name = new TextBox(), source = new TextBox(), user = new TextBox(), password = new TextBox { UseSystemPasswordChar = true };
        /// <summary>
        /// The list offers every ConnectionType value in declaration order.
        /// </summary>
        private readonly ComboBox type = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DataSource = Enum.GetValues(typeof(ConnectionType)) };
        private readonly CheckBox encrypted = new CheckBox { Text = "Encrypted", AutoSize = true };
        private readonly Label error = new Label { AutoSize = true, ForeColor = System.Drawing.Color.Red };

        public EditProfileForm(ClientConnection connection)
        {
            this.connection = connection;
            ConnectionSettings settings = connection.DefaultConnectionSettings;
            this.Text = "Connection settings";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new System.Drawing.Size(420, 250);

            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            // Rows must be added in this order, because Row places each pair on row Controls.Count
            // / 2. Profile name lands on row 0 and Password on row 4, so the check box and error
            // label then take rows 5 and 6.
            Row(layout, "Profile name", this.name, connection.ProfileName);
            Row(layout, "Source", this.source, settings.UriString);
            // The type row gets no text; its value is chosen through SelectedItem below.
            Row(layout, "Connection type", this.type, null);
            Row(layout, "User name", this.user, settings.UserName);
            Row(layout, "Password", this.password, settings.Password);
            layout.Controls.Add(this.encrypted, 1, 5);
            layout.Controls.Add(this.error, 1, 6);
            // The combo box gets the form's BindingContext before its selection is set, so the
            // data source is bound and the assignment can find the item.
            this.type.BindingContext = this.BindingContext;
            this.type.SelectedItem = settings.ConnectionType;
            this.encrypted.Checked = settings.Encrypted;

            var ok = new Button { Text = "OK", Anchor = AnchorStyles.Right };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += OkClick;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            this.Controls.Add(layout);
            this.Controls.Add(buttons);
            this.AcceptButton = ok;
            this.CancelButton = cancel;
        }

        private static void Row(TableLayoutPanel layout, string label, Control control, string value)
        {
            control.Dock = DockStyle.Fill;
            control.Text = value ?? string.Empty;
            // The label is added while Controls.Count / 2 still equals the new row's index.
            // Example: with 4 controls the label goes to row 4 / 2 = 2, the count becomes 5, and
            // the editor goes to 5 / 2 = 2 as well.
            layout.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, layout.Controls.Count / 2);
            layout.Controls.Add(control, 1, layout.Controls.Count / 2);
        }

        /// <summary>A source that is no absolute address keeps the form open with the error shown.</summary>
        private void OkClick(object sender, EventArgs e)
        {
            Uri uri;
            if (!Uri.TryCreate(this.source.Text, UriKind.Absolute, out uri))
            {
                this.error.Text = "The source is not a valid address.";
                return;
            }
            ConnectionSettings settings = this.connection.DefaultConnectionSettings;
            this.connection.ProfileName = this.name.Text;
            // The parsed Uri goes into Source, while the form was filled from UriString.
            settings.Source = uri;
            settings.ConnectionType = (ConnectionType)this.type.SelectedItem;
            settings.UserName = this.user.Text;
            settings.Password = this.password.Text;
            settings.Encrypted = this.encrypted.Checked;
            // Setting DialogResult closes the modal dialog and returns OK to ShowDialog.
            this.DialogResult = DialogResult.OK;
        }
    }
}
