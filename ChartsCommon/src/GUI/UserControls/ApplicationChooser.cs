/*
 * Shows a row of check boxes, one per Office application and all checked at first, and reports the
 * choice as key=value lines.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ChartsCommon.GUI.UserControls
{
    /// <summary>
    /// Chooses the applications the template is listed in; each becomes a showIn line of the
    /// template's config.xml.
    /// </summary>
    public class ApplicationChooser : UserControl
    {
        private readonly Dictionary<string, CheckBox> _boxes = new Dictionary<string, CheckBox>();

        public ApplicationChooser()
        {
            var panel = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
            panel.Controls.Add(new Label { Text = "Show in", AutoSize = true });
            foreach (var app in new[] { "Excel", "Powerpoint", "Word" })
            {
                var box = new CheckBox { Text = app, Checked = true, AutoSize = true, Name = "showIn" + app };
                _boxes.Add("showIn" + app, box);
                panel.Controls.Add(box);
            }
            Controls.Add(panel);
            AutoSize = true;
        }

        public List<string> GetValueList()
        {
            // Each box gives its key and its state. For example, an unchecked Word box gives
            // showInWord=false, and the key is the same string as the box's Name.
            return _boxes.Select(pair => pair.Key + "=" + (pair.Value.Checked ? "true" : "false")).ToList();
        }
    }
}
