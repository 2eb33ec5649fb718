/*
 * Each method builds one worksheet for a caller-supplied parameter dictionary. It adds a new
 * sheet, hands it to DataHandling.DataSheet together with a data object made from the "systemnr"
 * and "year" entries, and writes from cell A1. It then finds the sheet again by its "sheetname"
 * entry and moves it in front of the workbook's last sheet. Missing "sheetname", "systemnr" or
 * "year" keys throw KeyNotFoundException before any data is written.
 */
#region File Logik/Funcs.cs
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Data.OleDb;

using VALSAFEN.ExcelRegnskabAddIn.Datapunkter;
using VALSAFEN.ExcelRegnskabAddIn.Logik;
using Microsoft.Office.Interop.Excel;
using System.Windows.Forms;

namespace VALSAFEN.ExcelRegnskabAddIn.Logik
{
	public partial class Funcs
	{		
		/// <summary>
		/// Unlike the other methods, this one passes no prefix argument to DataSheet.
		/// </summary>
		private static void GetDiversePosterAfdeling(Dictionary<string,string> parameters)
		{
			// Worksheets.Add with all arguments missing inserts the new sheet before the active
			// sheet, which is why the later Move is needed to reposition it.
			DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing),
			                     parameters["sheetname"],
			                     'A',
			                     1,
			                     new DiversePosterAfdeling(parameters["systemnr"], parameters["year"])
			                    );
			
			((Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);
		}
		
		private static void GetBoligOrg15epunkter(Dictionary<string,string> parameters)
		{
			// "prefix" is the one optional key; when it is absent an empty string is passed on.
			string prefix = "";
			if (parameters.ContainsKey("prefix"))
				prefix = parameters["prefix"];
			
			
			// The sheet name, start column 'A' and row 1 are fixed the same way in every method
			// here; only the data object differs.
			DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing),
			                     parameters["sheetname"],
			                     'A',
			                     1,
			                     new BoligOrg15epunkter(parameters["systemnr"], parameters["year"]),
			                     prefix
			                    );
			
			((Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);
		}
		
		/// <summary>
		/// Same flow as GetBoligOrg15epunkter, with a BoligOrg13punkter data object.
		/// </summary>
		private static void GetBoligOrg13punkter(Dictionary<string,string> parameters)
		{
			string prefix = "";
			if (parameters.ContainsKey("prefix"))
				prefix = parameters["prefix"];
			
			
			DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing),
			                     parameters["sheetname"],
			                     'A',
			                     1,
			                     new BoligOrg13punkter(parameters["systemnr"], parameters["year"]),
			                     prefix
			                    );
			
			((Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);
		}
		
		/// <summary>
		/// Same flow, with a Konto821Fordelinger data object built from the same two keys.
		/// </summary>
		private static void GetKonto821Fordelinger(Dictionary<string,string> parameters)
		{
			string prefix = "";
			if (parameters.ContainsKey("prefix"))
				prefix = parameters["prefix"];
			
			
			DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing),
			                     parameters["sheetname"],
			                     'A',
			                     1,
			                     new Konto821Fordelinger(parameters["systemnr"], parameters["year"]),
			                     prefix
			                    );
			
			((Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);
		}
		
		/// <summary>
		/// Same flow as the methods above, but with a Budget data object.
		/// </summary>
		private static void GetBudget(Dictionary<string,string> parameters)
		{
			string prefix = "";
			if (parameters.ContainsKey("prefix"))
				prefix = parameters["prefix"];
			
			
			// Budget takes a third constructor argument, which is always false here.
			DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing),
			                     parameters["sheetname"],
			                     'A',
			                     1,
			                     new Budget(parameters["systemnr"], parameters["year"], false),
			                     prefix
			                    );
			
			((Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);
		}
	}
}
#endregion
