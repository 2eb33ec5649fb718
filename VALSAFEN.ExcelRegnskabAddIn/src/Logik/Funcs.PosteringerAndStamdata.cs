/*
 * Each method builds one data worksheet from a string parameter dictionary: it adds a new sheet to
 * the running Excel application, and DataHandling.DataSheet fills it from cell A1 using a
 * Datapunkter source built from "systemnr" and usually "year". The method then looks the sheet up
 * by "sheetname" and moves it. The keys "sheetname" and "systemnr" must be present, or the
 * dictionary indexer throws KeyNotFoundException.
 */
using Microsoft.Office.Interop.Excel;
using System.Collections.Generic;
using System.Reflection;

namespace VALSAFEN.ExcelRegnskabAddIn.Logik
{
    public partial class Funcs
    {
		/// <summary>
		/// The optional "prefix" key falls back to an empty string, which is then passed to
		/// DataSheet.
		/// </summary>
		private static void GetDataPosteringerFordeling(Dictionary<string, string> parameters)
		{
			string prefix = "";
			if (parameters.ContainsKey("prefix"))
			{
				prefix = parameters["prefix"];
			}
			// Worksheets.Add with all arguments missing inserts the sheet before the active one,
			// so the Move on the next line repositions it.
			DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(Missing.Value, Missing.Value, Missing.Value, Missing.Value), parameters["sheetname"], 'A', 1, new VALSAFEN.ExcelRegnskabAddIn.Datapunkter.PosteringerFordeling(parameters["systemnr"], parameters["year"]), prefix);
			((Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);
		}
		private static void GetDataPosteringer(Dictionary<string, string> parameters)
		{
			string prefix = "";
			if (parameters.ContainsKey("prefix"))
			{
				prefix = parameters["prefix"];
			}
			DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(Missing.Value, Missing.Value, Missing.Value, Missing.Value), parameters["sheetname"], 'A', 1, new VALSAFEN.ExcelRegnskabAddIn.Datapunkter.Posteringer(parameters["systemnr"], parameters["year"]), prefix);
			((Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);
		}
		/// <summary>
		/// This method reads no "year" or "prefix"; only "systemnr" reaches MellemRegning.
		/// </summary>
		private static void GetDataMellemRegning(Dictionary<string, string> parameters)
		{
			DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(Missing.Value, Missing.Value, Missing.Value, Missing.Value), parameters["sheetname"], 'A', 1, new VALSAFEN.ExcelRegnskabAddIn.Datapunkter.MellemRegning(parameters["systemnr"]));
			((Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);
		}
		private static void GetDataStamdata(Dictionary<string, string> parameters)
		{
			DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(Missing.Value, Missing.Value, Missing.Value, Missing.Value), parameters["sheetname"], 'A', 1, new VALSAFEN.ExcelRegnskabAddIn.Datapunkter.Stamdata(parameters["systemnr"], parameters["year"], true, false));
			((Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);
		}
		/// <summary>
		/// Unlike GetDataStamdata, this method reads no "year" key, passes the literal
		/// "NotRelevant" instead, and reverses both boolean flags.
		/// </summary>
		private static void GetDataStamdataNu(Dictionary<string, string> parameters)
		{
			DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(Missing.Value, Missing.Value, Missing.Value, Missing.Value), parameters["sheetname"], 'A', 1, new VALSAFEN.ExcelRegnskabAddIn.Datapunkter.Stamdata(parameters["systemnr"], "NotRelevant", false, true));
			((Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);
		}
    }
}
