using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ChartsCommon.GUI.UserControls
{
    /// <summary>
    /// Chooses what a chart's size becomes when the template is applied: one option per entry,
    /// with its description beside it.
    /// </summary>
    public class SizeChooser : UserControl
    {
        private readonly List<Tuple<RadioButton, int>> _options = new List<Tuple<RadioButton, int>>();

        /// <param name="values">Each option's label, value and description.</param>
        public SizeChooser(List<Tuple<string, int, string>> values)
        {
            var panel = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Dock = DockStyle.Fill };
            foreach (var value in values)
            {
                var radio = new RadioButton { Text = value.Item1, AutoSize = true, Checked = _options.Count == 0 };
                _options.Add(new Tuple<RadioButton, int>(radio, value.Item2));
                panel.Controls.Add(radio);
                panel.Controls.Add(new Label { Text = value.Item3, AutoSize = true });
            }
            Controls.Add(panel);
            AutoSize = true;
        }


        /// <summary>
        /// The value of the checked option, -1 when none is checked.
        /// </summary>
        public int GetSelection()
        {
            foreach (var option in _options)
                if (option.Item1.Checked) return option.Item2;
            return -1;
        }
    }
}
