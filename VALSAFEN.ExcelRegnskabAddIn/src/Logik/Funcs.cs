/*
 * Builds a set of report sheets in the active workbook and runs only while the named cell
 * SettingsCopySheets on Settings is empty; the method sets it to true at the end. It reads the
 * inputs from TastSelv, passes each of four new sheets to DataHandling.DataSheet with a data
 * object, and reads the distinct values of rngFilter on DataPosteringer. It then copies the
 * CopySheet template once per value and points formulas on Total at a sheet span covering those
 * copies. Last, it recalculates and hides the template and Settings.
 */
#region Using directives
using System;
using VALSAFEN.ExcelRegnskabAddIn.Datapunkter;
using Microsoft.Office.Interop.Excel;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Core;
using Oracle.ManagedDataAccess.Client;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Windows.Forms.VisualStyles;
using Microsoft.Office.Tools.Ribbon;

#endregion

namespace VALSAFEN.ExcelRegnskabAddIn.Logik
{
    public partial class Funcs
    {
        /// <summary>
        /// Any exception from the reads or the data calls stops the run before the flag is set, so
        /// the next call runs again.
        /// </summary>
        public static void GetDataKapitalForvaltning()
        {

            
            if (((Excel.Worksheet) Globals.ThisAddIn.Application.Worksheets["Settings"])
                    .Range["SettingsCopySheets", Type.Missing]
                    .Value2 == null)
            {

            Excel.Worksheet ws = (Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets.Item["TastSelv"];

            var strSystemNummer = ws.Range["TastSelv_Systemnummer"].Value2.ToString();
            var strYear = ws.Range["TastSelv_Year"].Value2.ToString();

            var startDate = ws.Range["TastSelv_StartDato"].Value.ToString();
            var slutDate = ws.Range["TastSelv_SlutDato"].Value.ToString();
            // Keeps only the first ten characters of each date text, dropping anything after them,
            // such as a time part; a shorter string makes Remove throw.
            startDate = startDate.Remove(10);
            slutDate = slutDate.Remove(10);

            // This check comes before any sheet is added, so empty inputs leave the workbook
            // unchanged.
            if (string.IsNullOrWhiteSpace(strSystemNummer) || string.IsNullOrWhiteSpace(strYear))
            {
                throw new System.ArgumentException("strSystemNummer or strYear was empty");
            }
            DataHandling.DataSheet(
                Globals.ThisAddIn.Application.Worksheets.Add(), "DataStamdataAfdelinger", 'A', 1,
                new Stamdata(strSystemNummer, strYear, true, false));

            DataHandling.DataSheet(
                Globals.ThisAddIn.Application.Worksheets.Add(), "DataSelskabetsGnsSaldi", 'A', 1,
                new SelskabetsGnstSaldi(strSystemNummer, strYear, startDate, slutDate), "GnsSaldi");
            DataHandling.DataSheet(
                Globals.ThisAddIn.Application.Worksheets.Add(), "DataPosteringer", 'A', 1,
                new KapitalKontiSelskab(strSystemNummer));
            DataHandling.DataSheet(
                Globals.ThisAddIn.Application.Worksheets.Add(), "DataMellemregning", 'A', 1,
                new MellemRegning(strSystemNummer));


            var inRangeValuesArr = UniqueValuesInRange("DataPosteringer", "rngFilter");

            Excel.Worksheet wsCopySheet = Globals.ThisAddIn.Application.Worksheets.Item["CopySheet"];
            string sheetName = wsCopySheet.Name;
            int index = wsCopySheet.Index;
            foreach (var systemnummer in inRangeValuesArr)
            {
                // Each copy is placed directly after the template, so earlier copies move right
                // and end up in reverse order.
                wsCopySheet.Copy(Type.Missing, wsCopySheet);
                Excel.Worksheet copiedSheet = Globals.ThisAddIn.Application.Worksheets.Item[index + 1];
                copiedSheet.Name = systemnummer;
                copiedSheet.Range["rngOrgNo"].Value2 = systemnummer; // systemnummer i den kopierede faneblad
            }

            // For values A and B this gives 'A:B', a sheet span whose two ends are the first and
            // last values.
            var first = "'" + inRangeValuesArr.First() + ":";
            var last = inRangeValuesArr.Last()+ "'";
            string wsTotalAddress = ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets.Item["Total"]).PageSetup.PrintArea;
            Excel.Range wsRng = ((Excel.Worksheet)Globals.ThisAddIn.Application
                .Worksheets.Item["Total"])
                .Range[wsTotalAddress];
            // Matches "CopySheet" anywhere inside a cell, ignoring case, so a reference like
            // CopySheet!X1 becomes 'A:B'!X1.
            wsRng.Replace("CopySheet", first + last, XlLookAt.xlPart, XlSearchOrder.xlByRows, false, false, Type.Missing, Type.Missing);

            Globals.ThisAddIn.Application.ScreenUpdating = false;
            // The full rebuild recalculates every formula, including the ones just rewritten to
            // the new sheet span.
            Globals.ThisAddIn.Application.CalculateFullRebuild();
            Globals.ThisAddIn.Application.ScreenUpdating = true;

            ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets.Item["TastSelv"]).Activate();
            ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets.Item["CopySheet"]).Visible =
                Excel.XlSheetVisibility.xlSheetHidden;
            ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets.Item["Settings"]).Visible =
                Excel.XlSheetVisibility.xlSheetHidden;

            ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets.Item["Settings"]).Range["SettingsCopySheets"].Value2 = true;
            }

        }
    }
}
