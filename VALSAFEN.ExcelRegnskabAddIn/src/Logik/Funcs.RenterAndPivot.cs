/*
 * Fills worksheets with report data and refreshes pivot tables, with each handler taking its
 * settings from a string-keyed parameter dictionary. Most handlers read an optional "prefix", add
 * a new worksheet, and hand it to DataHandling.DataSheet together with a data-point object built
 * from "systemnr" and "year". They then look the sheet up by "sheetname" and move it. The renter
 * and range handlers pass their work to macros in common.xla.
 */
using VALSAFEN.ExcelRegnskabAddIn.Datapunkter;
using Microsoft.Office.Interop.Excel;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace VALSAFEN.ExcelRegnskabAddIn.Logik {
    public partial class Funcs {
        /// <summary>
        /// Keys "sheetname", "systemnr" and "year" are required; a missing one throws
        /// KeyNotFoundException from the indexer.
        /// </summary>
        private static void GetKonto723Fordelinger(Dictionary<string, string> parameters) {
            string tabel_prefix = "";
            // Without "prefix", an empty prefix goes to DataSheet.
            if (parameters.ContainsKey("prefix")) {
                tabel_prefix = parameters["prefix"];
            }
            
            // Data is written from column A, row 1.
            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(), parameters["sheetname"], 'A', 1, new Konto723Fordelinger(parameters["systemnr"], parameters["year"]),tabel_prefix);
            // Move's first positional argument is Before, so the sheet is placed just ahead of
            // whichever sheet is last at that moment.
            Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]].Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);
        }

        private static void RefreshPivot(Dictionary<string, string> parameters) {
            // Every pivot cache in the active workbook is refreshed, so all pivot tables built on
            // a cache pick up new sheet data.
            foreach (PivotCache pCach in Globals.ThisAddIn.Application.ActiveWorkbook.PivotCaches()) {
                pCach.Refresh();
            }
        }

        private static void GetBoligSocialePosteringer(Dictionary<string, string> parameters) {
            string tabel_prefix = "";
            if (parameters.ContainsKey("prefix")) {
                tabel_prefix = parameters["prefix"];
            }
            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(), parameters["sheetname"], 'A', 1, new BoligSocialePosteringer(parameters["systemnr"], parameters["year"]), tabel_prefix);
            Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]].Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);
        }

        private static void HandleMarkeds_AfdelingsRenter(Dictionary<string, string> parameters) {
            Application xls = Globals.ThisAddIn.Application;
            // All of the work happens in the common.xla macro; the dictionary is not read.
            xls.Run("common.xla!HandleMarkeds_AfdelingsRenter");
        }

        private static void GetDiskontoSats(Dictionary<string, string> parameters) {
            string tabel_prefix = "";
            if (parameters.ContainsKey("prefix")) {
                tabel_prefix = parameters["prefix"];
            }
            // DiskontoSats also requires the "startdate" and "enddate" keys.
            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(), parameters["sheetname"], 'A', 1, new DiskontoSats(parameters["systemnr"], parameters["year"],parameters["startdate"],parameters["enddate"]), tabel_prefix);
            Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]].Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);
        }

        private static void GetAfdelingsrenter(Dictionary<string, string> parameters) {
            string tabel_prefix = "";
            if (parameters.ContainsKey("prefix")) {
                tabel_prefix = parameters["prefix"];
            }
            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(), parameters["sheetname"], 'A', 1, new AfdelingsRenter(parameters["systemnr"], parameters["year"]), tabel_prefix);
            Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]].Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);

            
        }

        private static void AddDataToRange(Dictionary<string, string> parameters) {
            Worksheet sourcesheets = Globals.ThisAddIn.Application.Worksheets[parameters["sourcesheetname"]];
            // UsedRange starts at the first used row, so this is the number of used rows, not the
            // index of the last row.
            int uri = sourcesheets.UsedRange.Rows.Count;
            Application xls = Globals.ThisAddIn.Application;
            xls.Run("common.xla!AddDataToRange", parameters["destinationrange"], parameters["sourcesheetname"], uri);
        }
    }
}
