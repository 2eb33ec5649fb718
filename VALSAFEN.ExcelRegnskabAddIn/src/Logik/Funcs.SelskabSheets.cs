/*
 * Builds data worksheets in the active Excel workbook from a parameter dictionary, with one method
 * per kind of data. Each method adds a blank sheet and passes it to DataHandling.DataSheet with
 * the requested sheet name, start column 'A', row 1 and a Datapunkter object built from the
 * parameters. It then moves the sheet to sit just before the last sheet. Every key except "prefix"
 * is read with the indexer, so a missing key throws KeyNotFoundException.
 */
using VALSAFEN.ExcelRegnskabAddIn.Datapunkter;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using Excel = Microsoft.Office.Interop.Excel;

namespace VALSAFEN.ExcelRegnskabAddIn.Logik
{
    public partial class Funcs
    {
        /// <summary>
        /// Reads "sheetname", "systemnr" and "year", and passes false for both Stamdata flags.
        /// </summary>
        private static void GetDataStamdataAfd(Dictionary<string, string> parameters)
        {
            #region Opret ny sheet

            // Worksheets.Add with every argument missing inserts the new sheet before the active
            // sheet, so the Move below is what fixes its final position.
            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(Type.Missing, Type.Missing,
                Type.Missing, Type.Missing), parameters["sheetname"], 'A', 1,
                new Datapunkter.Stamdata(parameters["systemnr"], parameters["year"], false, false));

            // Flyt sheet foran det sidste ark.
            ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);

            #endregion
        }
        /// <summary>
        /// Differs from the department version in two ways: the year is the literal "NotRelevant"
        /// and both Stamdata flags are true. Only "sheetname" and "systemnr" are needed.
        /// </summary>
        private static void GetDataStamdataSelskabNu(Dictionary<string, string> parameters)
        {
            #region Opret ny sheet

            // The sheet is found again by "sheetname" and moved before the sheet at index Count.
            // With 5 sheets it ends up fourth, just ahead of the fifth.
            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(Type.Missing, Type.Missing,
                Type.Missing, Type.Missing), parameters["sheetname"], 'A', 1,
                new Datapunkter.Stamdata(parameters["systemnr"], "NotRelevant", true, true));

            // Flyt sheet foran det sidste ark.
            ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);

            #endregion
        }
        private static void GetDataVALSAFENKontrolMedDato(Dictionary<string, string> parameters)
        {
            string prefix = "";
            // Without a "prefix" key the empty string is passed, so DataSheet always gets a prefix
            // argument from this method.
            if (parameters.ContainsKey("prefix"))
                prefix = parameters["prefix"];

            #region Opret ny sheet

            // Needs "afdnr", "year" and "date" besides "sheetname", and the date is passed on as
            // an unparsed string.
            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(Type.Missing, Type.Missing,
                Type.Missing, Type.Missing), parameters["sheetname"], 'A', 1,
                new Datapunkter.VALSAFENKontrolMedDato(parameters["afdnr"], parameters["year"], parameters["date"]), prefix);

            // Flyt sheet foran det sidste ark.
            ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);

            #endregion
        }
        private static void GetDataKapitalKontiSelskab(Dictionary<string, string> parameters)
        {
            string prefix = "";
            if (parameters.ContainsKey("prefix"))
                prefix = parameters["prefix"];

            #region Opret ny sheet

            // Here only "systemnr" feeds the data object.
            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(Type.Missing, Type.Missing,
                Type.Missing, Type.Missing), parameters["sheetname"], 'A', 1,
                new Datapunkter.KapitalKontiSelskab(parameters["systemnr"]), prefix);

            // Flyt sheet foran det sidste ark.
            ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);

            #endregion
        }
        private static void GetDataSelskabetsGnsSaldi(Dictionary<string, string> parameters)
        {
            string prefix = "";
            if (parameters.ContainsKey("prefix"))
                prefix = parameters["prefix"];

            #region Opret ny sheet

            // The year and both period bounds are passed as strings, with no check here that
            // "startdate" comes before "enddate".
            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(Type.Missing, Type.Missing,
                Type.Missing, Type.Missing), parameters["sheetname"], 'A', 1,
                new Datapunkter.SelskabetsGnstSaldi(parameters["systemnr"], parameters["year"], parameters["startdate"], parameters["enddate"]), prefix);

            // Flyt sheet foran det sidste ark.
            ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);

            #endregion
        }
    }
}
