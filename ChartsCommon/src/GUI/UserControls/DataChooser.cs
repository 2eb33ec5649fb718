using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ChartsCommon.GUI.UserControls
{
    /// <summary>
    /// Chooses the sample data a chart made from the template starts with, or none.
    /// </summary>
    public class DataChooser : UserControl
    {
        private readonly ComboBox _choices;
        private readonly List<Tuple<string, string>> _values;

        /// <param name="values">Each option's name and its data.</param>
        public DataChooser(List<Tuple<string, string>> values)
        {
            _values = values;
            var panel = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
            panel.Controls.Add(new Label { Text = "Sample data", AutoSize = true });
            _choices = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 250 };
            _choices.Items.Add("(none)");
            foreach (var value in values) _choices.Items.Add(value.Item1);
            _choices.SelectedIndex = 0;
            panel.Controls.Add(_choices);
            Controls.Add(panel);
            AutoSize = true;
        }


        /// <summary>
        /// The data of the chosen option, null for none.
        /// </summary>
        public string GetDataSelected()
        {
            return _choices.SelectedIndex > 0 ? _values[_choices.SelectedIndex - 1].Item2 : null;
        }
    }
}
