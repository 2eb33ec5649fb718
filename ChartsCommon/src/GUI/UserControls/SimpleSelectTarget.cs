using System.Windows.Forms;

namespace ChartsCommon.GUI.UserControls
{
    /// <summary>
    /// Asks only for the template's name; it is saved among the user's own templates.
    /// </summary>
    public class SimpleSelectTarget : UserControl
    {
        private readonly TextBox _name = new TextBox { Width = 250 };

        public SimpleSelectTarget()
        {
            var panel = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
            panel.Controls.Add(new Label { Text = "Name", AutoSize = true });
            panel.Controls.Add(_name);
            Controls.Add(panel);
            AutoSize = true;
        }


        public string GetSaveName()
        {
            return _name.Text.Trim();
        }
    }
}
