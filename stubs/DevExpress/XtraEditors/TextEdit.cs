// Stand-in for DevExpress's TextEdit: a Windows Forms text box that refuses typing its mask does not accept and
// shows Properties.NullValuePrompt in grey while it is empty and unfocused (painted only: Text stays empty).
using System.ComponentModel;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class TextEdit : TextBox
    {
        private const int WM_PAINT = 0x000F;
        private readonly RepositoryItemTextEdit properties;

        public TextEdit()
        {
            properties = new RepositoryItemTextEdit(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemTextEdit Properties { get { return properties; } }

        public object EditValue
        {
            get { return Text; }
            // EditValue is always the text here, while DevExpress keeps the object that was set,
            // which need not be a string.
            set { Text = value?.ToString() ?? string.Empty; }
        }

        /// <summary>
        /// Only typed characters are checked against the mask; pasted text passes unchecked, unlike
        /// DevExpress.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || char.IsControl(e.KeyChar))
                return;
            var text = Text.Substring(0, SelectionStart) + e.KeyChar + Text.Substring(SelectionStart + SelectionLength);
            if (properties.Mask.Accepts(text))
                return;
            e.Handled = true;
            if (properties.Mask.BeepOnError)
                SystemSounds.Beep.Play();
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg != WM_PAINT || Focused || TextLength > 0 || string.IsNullOrEmpty(properties.NullValuePrompt))
                return;
            using (var graphics = CreateGraphics())
            {
                TextRenderer.DrawText(graphics, properties.NullValuePrompt, Font, ClientRectangle, SystemColors.GrayText, BackColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }
        }
    }
}
