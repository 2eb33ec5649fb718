using System.Windows.Forms;

namespace ChartsCommon.GUI.UserControls
{
    /// <summary>
    /// A titled text field whose text the template keeps in its config.xml.
    /// </summary>
    public class CustomLabel : UserControl
    {
        private readonly TextBox _text = new TextBox { Width = 250 };

        public CustomLabel(string title)
        {
            var panel = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
            panel.Controls.Add(new Label { Text = title, AutoSize = true });
            panel.Controls.Add(_text);
            Controls.Add(panel);
            AutoSize = true;
        }


        public string GetLabel()
        {
            return _text.Text;
        }
    }
}
