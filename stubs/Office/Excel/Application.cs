// Stand-in for Excel's Application: the open workbooks and the active one, the calculation and screen
// switches, and Run, which records a call to a VBA macro (no VBA runs here) and returns null.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public Workbooks Workbooks { get; }
        public Workbook ActiveWorkbook { get; internal set; }
        /// <summary>The chart the user has selected (see ChartObject.Activate), or null.</summary>
        public Chart ActiveChart { get; set; }
        public dynamic ActiveSheet => ActiveWorkbook?.Active;
        public Sheets Worksheets => (ActiveWorkbook ?? throw Worksheet.Fail("No workbook is open")).Worksheets;
        public Sheets Sheets => Worksheets;
        public string Name => "Microsoft Excel";
        public bool ScreenUpdating { get; set; } = true;
        public bool Interactive { get; set; } = true;
        public bool DisplayAlerts { get; set; } = true;
        public bool Visible { get; set; } = true;

        /// <summary>The macro calls made through Run, as "macro(arg, ...)".</summary>
        public List<string> MacroCalls { get; } = new List<string>();

        public dynamic Run(object Macro, params object[] args)
        {
            var given = (args ?? new object[0]).Where(a => !(a is System.Reflection.Missing)).Select(a => a?.ToString() ?? "");
            var call = Macro + "(" + string.Join(", ", given) + ")";
            MacroCalls.Add(call);
            Console.WriteLine("Excel: Run " + call + " (VBA is not run by the stand-in)");
            return null;
        }

        /// <summary>The full rebuilds asked for (CalculateFullRebuild).</summary>
        public int FullRebuilds { get; private set; }

        /// <summary>Formulas are computed when read, so the workbooks are always calculated.</summary>
        public void Calculate() { }
        public void CalculateFull() { }
        public void CalculateFullRebuild()
        {
            FullRebuilds++;
            Console.WriteLine("Excel: CalculateFullRebuild (formulas are computed when read)");
        }
    }
}
