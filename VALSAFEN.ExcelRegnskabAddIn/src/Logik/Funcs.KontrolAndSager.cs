/*
 * Each handler reads its settings from a string dictionary and mostly builds a new data worksheet
 * through DataHandling.DataSheet, filled from cell A1 by a data-point object built from the year,
 * system number and other keys. After filling, most handlers look the sheet up again by
 * "sheetname", so DataSheet must give the sheet that exact name. One handler forces a full
 * recalculation and another forwards its keys to a workbook macro. Indexing a missing required key
 * throws KeyNotFoundException, while "prefix" defaults to empty.
 */
using System.Collections.Generic;
using System.Data.OleDb;
using Microsoft.Office.Interop.Excel;
using VALSAFEN.ExcelRegnskabAddIn.Datapunkter;
using Excel = Microsoft.Office.Interop.Excel;

namespace VALSAFEN.ExcelRegnskabAddIn.Logik
{
    public partial class Funcs
    {
        private static void GetBudgetFordeling(Dictionary<string, string> parameters)
        {
            var prefix = "";
            // The prefix is optional, so this check lets callers leave it out without an
            // exception.
            if (parameters.ContainsKey("prefix"))
            {
                prefix = parameters["prefix"];
            }

            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(), parameters["sheetname"], 'A', 1, new Datapunkter.Budget(parameters["systemnr"], parameters["year"], true), prefix);
            ((Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);
        }

        private static void GetKontrolSag(Dictionary<string, string> parameters)
        {
            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(), parameters["sheetname"], 'A', 1, new Datapunkter.KontrolSag(parameters["systemnr"], parameters["year"]));
            ((Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);
        }

        private static void GetKontrolFordelingerMedDato(Dictionary<string, string> parameters)
        {
            var prefix = "";
            if (parameters.ContainsKey("prefix"))
            {
                prefix = parameters["prefix"];
            }

            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(), parameters["sheetname"], 'A', 1, new Datapunkter.KontrolFordelingerMedDato(parameters["systemnr"], parameters["year"], parameters["date"]), prefix);
            ((Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);
        }

        private static void ReCalc(Dictionary<string, string> parameters)
        {
            // Screen updating is switched off while every formula and dependency chain is rebuilt,
            // then switched back on.
            Globals.ThisAddIn.Application.ScreenUpdating = false;
            Globals.ThisAddIn.Application.CalculateFullRebuild();
            Globals.ThisAddIn.Application.ScreenUpdating = true;
        }

        private static void IndsætSager(Dictionary<string, string> parameters)
        {
            // The four values are passed by position, so their order must match the parameters of
            // IndsætSager2 in common.xla.
            Globals.ThisAddIn.Application.Run("common.xla!IndsætSager2", parameters["bloknr"], parameters["lånbloktype"], parameters["insertsheet"], parameters["datasheet"]);
        }

        private static void GetDataFordelingSager(Dictionary<string, string> parameters)
        {
            // The case values are collected from the named sheet and range before the data point
            // is built from them.
            var fordelingsSager = UniqueValuesInRange(parameters["FordelingsSager_Page"], parameters["FordelingsSager_Range"]);
            // With no Move call, the sheet stays where Worksheets.Add placed it, before the active
            // sheet.
            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(), parameters["sheetname"], 'A', 1, new FordelingSager(fordelingsSager, parameters["year"]));
        }

        private static void GetDataSager(Dictionary<string, string> parameters)
        {
            var prefix = "";
            if (parameters.ContainsKey("prefix"))
            {
                prefix = parameters["prefix"];
            }

            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(), parameters["sheetname"], 'A', 1, new Datapunkter.Sager(parameters["systemnr"], parameters["year"]), prefix);
            ((Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);
        }
    }
}
