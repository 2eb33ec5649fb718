using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using VALSAFEN.ExcelRegnskabAddIn;
using Excel = Microsoft.Office.Interop.Excel;

namespace Tests.ExcelAddIn
{
    /// <summary>
    /// 016 as Excel runs it: a workbook in the Excel stand-in, the add-in started and its ribbon
    /// buttons pressed, in Danish culture. The message boxes a job shows are read and closed.
    /// </summary>
    internal sealed class AddInSession : IDisposable
    {
        private readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;

        public AddInSession()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("da-DK");
            App = new Excel.Application();
            Book = App.Workbooks.Add();
            Book.Worksheets[1].Name = "TastSelv";
            var addIn = new ThisAddIn(new Factory(), null) { HostApplication = App };
            addIn.Start();
            Ribbon = (RibbonBase)addIn.GetRibbonObjects().Single();
        }

        public Excel.Application App { get; }
        public Excel.Workbook Book { get; }
        public RibbonBase Ribbon { get; }

        public Excel.Worksheet Sheet(string name)
        {
            foreach (Excel.Worksheet sheet in Book.Worksheets)
                if (sheet.Name == name) return sheet;
            Excel.Worksheet added = Book.Worksheets.Add(After: Book.Worksheets[Book.Worksheets.Count]);
            added.Name = name;
            return added;
        }

        /// <summary>Writes rows of values from a cell down, as a user types them.</summary>
        public Excel.Range Fill(string sheet, string startCell, params object[][] rows)
        {
            var start = Sheet(sheet).Range[startCell];
            for (int i = 0; i < rows.Length; i++) start.Offset[i, 0].Resize[1, rows[i].Length].Value = rows[i];
            return start.Resize[rows.Length, rows.Max(r => r.Length)];
        }

        /// <summary>The command list: DataSettingsSheet with its DataSettings range.</summary>
        public void Commands(params string[] commands)
        {
            var range = Fill("DataSettingsSheet", "A1", commands.Select(c => new object[] { c }).ToArray());
            Book.Names.Add("DataSettings", range);
        }

        /// <summary>Presses a ribbon button and returns the texts of the message boxes it showed.</summary>
        public List<string> Press(string button)
        {
            var messages = new List<string>();
            var control = Ribbon.Tabs.SelectMany(t => t.Groups).SelectMany(g => g.Items).Single(c => c.Name == button);
            using (var timer = new System.Windows.Forms.Timer { Interval = 20 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (text == null) continue;
                        messages.Add((string)text.GetValue(form));
                        form.Close();
                    }
                };
                timer.Start();
                control.PerformClick();
            }
            return messages;
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }
}
