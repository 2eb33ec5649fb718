/*
 * Builds worksheets of budget and owners' association data from a string parameter dictionary, or
 * hands work to macros in common.xla. Each Get method adds a new worksheet and fills it through
 * DataHandling.DataSheet from cell A1 with a data-point object built from "systemnr" and "year".
 * It then moves the sheet, passing the workbook's last sheet as Move's first argument, Before.
 */
using System.Collections.Generic;
using VALSAFEN.ExcelRegnskabAddIn.Datapunkter;
using Excel = Microsoft.Office.Interop.Excel;

namespace VALSAFEN.ExcelRegnskabAddIn.Logik
{
    public partial class Funcs
    {
        private static void GetEjerforeningPoster(Dictionary<string, string> parameters)
        {                        
            // "prefix" is optional and defaults to the empty string, but "sheetname", "systemnr"
            // and "year" are read with the indexer, which throws KeyNotFoundException when a key
            // is absent.
            string prefix = "";
            if (parameters.ContainsKey("prefix"))
                prefix = parameters["prefix"];

            // After filling, the sheet is looked up again by parameters["sheetname"], so the move
            // relies on DataSheet having given the new sheet that name.
            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(), parameters["sheetname"], 'A', 1,
               new EjerforeningPoster(parameters["systemnr"], parameters["year"]), prefix);
            
            ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);
        }

        private static void GetLangtidsbudgetData(Dictionary<string, string> parameters)
        {
            // Unlike the other sheet builders, no prefix is passed here.
            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(), parameters["sheetname"], 'A', 1,
               new LangtidsBudget(parameters["systemnr"], parameters["year"]));

            ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);
            // The macro runs only after the sheet is filled and moved, and it receives the sheet's
            // name, so common.xla must be loaded.
            Globals.ThisAddIn.Application.Run("common.xla!HandleLangtidsbudgetData", parameters["sheetname"]);
        }

        private static void GetBudgetMedDato(Dictionary<string, string> parameters)
        {
            string prefix = "";
            if (parameters.ContainsKey("prefix"))
                prefix = parameters["prefix"];

            // This variant also requires a "date" key.
            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(), parameters["sheetname"], 'A', 1,
               new BudgetMedDato(parameters["systemnr"], parameters["year"], parameters["date"]), prefix);

            ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);
        }

        private static void GetBudgetParlementarisk(Dictionary<string, string> parameters)
        {
            string prefix = "";
            if (parameters.ContainsKey("prefix"))
                prefix = parameters["prefix"];

            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(), parameters["sheetname"], 'A', 1,
               new BudgetParlementarisk(parameters["systemnr"], parameters["year"]), prefix);

            ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);
        }

        private static void IndsætSagerLeg(Dictionary<string, string> parameters)
        {
            // No worksheet is created; "bloknr" and "lånbloktype" are passed straight to the
            // macro.
            Globals.ThisAddIn.Application.Run("common.xla!IndsætSager", parameters["bloknr"], parameters["lånbloktype"]);
        }
    }
}
