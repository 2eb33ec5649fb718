/*
 * Builds worksheets for a management-audit report and makes one copy of a template sheet per
 * distinct value. Three methods each add a sheet, fill it through DataHandling.DataSheet with a
 * data object built from "systemnr" and "year", and then move it. Two methods hand the work to
 * macros in common.xla. CopySheets reads distinct values from a data sheet and copies the template
 * once per value, naming each copy and writing the value into it. It then points the total sheet's
 * print-area references at the span of copies and hides the template.
 */
using VALSAFEN.ExcelRegnskabAddIn.Datapunkter;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;

namespace VALSAFEN.ExcelRegnskabAddIn.Logik
{
    public partial class Funcs
    {
        private static void GetForvaltningsrevisionKlager(Dictionary<string, string> parameters)
        {
            // Worksheets.Add inserts a blank sheet that DataSheet names and fills from cell A1.
            // The next line finds the sheet again by that name and passes the last worksheet as
            // Move's first argument, which Excel treats as Before.
            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(), worksheetName: parameters["sheetname"], startCellLetter: 'A', startCellNumber: 1, data: new ForvRevKlage(parameters["systemnr"], parameters["year"]));

            ((Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);

        }
        private static void GetForvaltningsrevisionMedarbejdere(Dictionary<string, string> parameters)
        {
            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(), worksheetName: parameters["sheetname"], startCellLetter: 'A', startCellNumber: 1, data: new ForRevMedarb(parameters["systemnr"], parameters["year"]));

            ((Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);

        }
        private static void GetForvaltningsrevisionSygdomme(Dictionary<string, string> parameters)
        {
            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(), worksheetName: parameters["sheetname"], startCellLetter: 'A', startCellNumber: 1, data: new ForvRevSygdom(parameters["systemnr"], parameters["year"]));

            ((Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]);

        }
        private static void HandlePageBreaksInForvaltningsRevision(Dictionary<string, string> parameters)
        {
            // Application.Run takes the macro name plus up to 30 optional arguments. Passing
            // Missing.Value in every slot calls the macro with no arguments.
            Globals.ThisAddIn.Application.Run("common.xla!HandlePageBreaksInForvaltningsRevision",
                Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
        }
        private static void Afdelingsliste(Dictionary<string, string> parameters)
        {
            Globals.ThisAddIn.Application.Run("common.xla!Afdelingsliste",
                Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
        }

        private static void CopySheets(Dictionary<string, string> parameters)
        {
            string datasheetname = parameters["datasheetname"];
            string readrange = parameters["readrange"];
            string copysheetname = parameters["copysheetname"];
            string replacerange = parameters["replacerange"];
            string totalsheetname = parameters["totalsheetname"];
            string[] uniqueValues;
            // The offset overload is used only when both keys are present. int.Parse throws if
            // readrange2offset is not a whole number.
            if (parameters.ContainsKey("readrange2offset") && parameters.ContainsKey("replacerange2"))
            {
                uniqueValues = UniqueValuesInRange(datasheetname, readrange, int.Parse(parameters["readrange2offset"]));
            }
            else
                uniqueValues = UniqueValuesInRange(datasheetname, readrange);
            Worksheet copysheet = (Worksheet)Globals.ThisAddIn.Application.Worksheets[copysheetname];
            // The index is read once. Each Copy(After: copysheet) puts the new sheet directly
            // after the template, so index + 1 is always the newest copy and earlier copies shift
            // right. For values A, B, C the sheets end up in the order template, C, B, A.
            int copysheetindex = copysheet.Index;


            foreach (string item in uniqueValues)
            {
                copysheet.Copy(After: copysheet);
                Worksheet calcSheet = Globals.ThisAddIn.Application.Worksheets[copysheetindex + 1];
                string name;
                if (item.Contains("###"))
                {
                    string[] strArray = Regex.Split(item, "###");
                    
                    // Regex.Split with "###" splits at the literal marker, so "12###Nord" gives
                    // ["12", "Nord"]. A blank first part is given the placeholder name.
                    name = string.IsNullOrWhiteSpace(strArray[0]) ? "[INTET STED NR.]" : strArray[0];

                    // Names longer than 30 characters are cut to their first 30, which keeps them
                    // within Excel's 31-character limit for sheet names.
                    if (name.Length > 30)
                        calcSheet.Name = name.Remove(30);
                    else
                        calcSheet.Name = name;


                    // The cell receives the raw first part, not the placeholder or the shortened
                    // name.
                    calcSheet.Range[replacerange, Missing.Value].Value2 = strArray[0];
                    calcSheet.Range[parameters["replacerange2"], Missing.Value].Value2 = strArray[1];
                }
                else
                {
                    // Values without the marker follow the same naming rules, and the whole value
                    // is written to replacerange.
                    name = string.IsNullOrWhiteSpace(item) ? "[INTET STED NR.]" : item;

                    if (name.Length > 30)
                        calcSheet.Name = name.Remove(30);
                    else
                        calcSheet.Name = name;


                    calcSheet.Range[replacerange, Missing.Value].Value2 = item;
                }
            }

            // The first and last names are rebuilt exactly as in the loop so that they match real
            // sheet names. First and Last throw InvalidOperationException when no values were
            // found.
            string first = uniqueValues.First();
            if (first.Contains("###"))
                first = first.Remove(first.IndexOf("###"));
            first = string.IsNullOrWhiteSpace(first) ? "[INTET STED NR.]" : (first.Length > 30 ? first.Remove(30) : first);
            string last = uniqueValues.Last();
            if (last.Contains("###"))
                last = last.Remove(last.IndexOf("###"));
            last = string.IsNullOrWhiteSpace(last) ? "[INTET STED NR.]" : (last.Length > 30 ? last.Remove(30) : last);

            // For names A and C this gives 'A:C', a quoted reference that spans sheets.
            string newValue = "'" + first + ":" + last + "'";

            string printarea = ((Worksheet)Globals.ThisAddIn.Application.Worksheets[totalsheetname]).PageSetup.PrintArea;

            Range range = ((Worksheet)Globals.ThisAddIn.Application.Worksheets[totalsheetname]).Range[printarea];
            // Every occurrence of the template name inside the total sheet's print area is
            // replaced as partial text. For example, =SUM(Skabelon!B5) becomes =SUM('A:C'!B5) and
            // so sums across all copies.
            range.Replace(copysheetname, newValue, XlLookAt.xlPart, XlSearchOrder.xlByRows, false, false);

            ((Worksheet)Globals.ThisAddIn.Application.Worksheets[copysheetname]).Visible = XlSheetVisibility.xlSheetHidden;

        }
    }
}
