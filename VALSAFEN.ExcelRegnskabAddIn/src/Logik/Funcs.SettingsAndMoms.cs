/*
 * Runs a list of commands that are stored as text in the named range DataSettings on
 * DataSettingsSheet, and includes two of those commands. RunSettingsSheet recalculates that range
 * and reads its distinct values. It splits each value into a command name and key=value
 * parameters, then dispatches through mapCommands. Each failure is either added to a closing
 * message or ends the run. After the loop it stamps run-once cells, rebuilds all calculations and
 * activates TastSelv. OpretMomsArk groups the rows of an account sheet and writes detail rows with
 * VAT amounts and subtotal SUM rows from B8 of a target sheet, then names that block.
 * GetKontiMedMoms fills a new sheet through DataHandling.DataSheet and moves it to the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Excel = Microsoft.Office.Interop.Excel;
using VALSAFEN.ExcelRegnskabAddIn.Datapunkter;
using static VALSAFEN.ExcelRegnskabAddIn.FuncsWork;
using System.Windows.Forms;

namespace VALSAFEN.ExcelRegnskabAddIn.Logik
{   
    public partial class Funcs
    {   
        public static void RunSettingsSheet()
        {
            #region Initiation
            // Input stays blocked for the whole run, and every exit path, early returns included,
            // sets Interactive back to true.
            Globals.ThisAddIn.Application.Interactive = false;

            // Update all formulas (Formulas recalculate)
            foreach (Excel.Range cell in ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets["DataSettingsSheet"]).Range["DataSettings"])
            {
                // Assigning each formula to itself makes Excel re-enter it, so command strings
                // built by formulas are current before the range is read below.
                cell.Formula = cell.Formula;
            }

            // Recalculate the sheet with the settings
            Globals.ThisAddIn.Application.Worksheets["DataSettingsSheet"].Calculate();
            #endregion
            #region Command Loop
            // Find all unique commands
            var commands = UniqueValuesInRange("DataSettingsSheet", "DataSettings");

            // Start Loading Display
            Loading frm = new Loading(commands.Count());
            // The form is sized by the command count and is advanced once per command plus once
            // more after the loop.
            frm.Show();

            // List for message
            List<string> ExcludedProceduresMessage = new List<string>();
            
            // Loop commands
            foreach (string command in commands)
            {
                // Advanced before parsing, so a command that aborts the run has still moved the
                // display.
                frm.UpdateValue();

                // Split by main sections
                string[] tempargs = command.Split('^');
                // Example: "GetKontiMedMoms^sheetname=Konti^prefix=A" gives cmd "GetKontiMedMoms"
                // and parameters sheetname=Konti and prefix=A. Names not found in mapCommands are
                // skipped later with no message.
                string cmd = tempargs[0];

                // Split by parameters
                var parameters = new Dictionary<string, string>();
                for (int i = 1; i < tempargs.Count(); i++)
                {
                    // Only the first two pieces are kept, so "a=b=c" stores key "a" with value
                    // "b".
                    string[] param = tempargs[i].Split('=');
                    // A piece with no '=' or a repeated key ends the whole run, but commands that
                    // already ran keep their effects.
                    if (param.Length < 2 || parameters.ContainsKey(param[0]))
                    {
                        frm.Hide();
                        Globals.ThisAddIn.Application.Interactive = true;
                        MessageBox.Show("Fejl i parametrene til kommandoen: " + cmd + ".");
                        return;
                    }
                    parameters.Add(param[0], param[1]);
                }

                // Validate command exists
                if (mapCommands.ContainsKey(cmd))
                {
                    // Catch exceptions (possible missing command params)
                    try
                    {   
                        // Run command
                        mapCommands[cmd](parameters);
                    }
                    catch (Exception ex)
                    {
                        // OpretMomsArk is tested before the exception type because it rethrows
                        // every failure as ArgumentException. Any failure there is only noted, and
                        // the loop goes on.
                        if (cmd == "OpretMomsArk")
                        {
                            ExcludedProceduresMessage.Add("Opretning af Moms ark fejlede.");
                        }
                        else if (ex is KeyNotFoundException)
                        {
                            // A missing required key makes the parameters[...] lookup inside a
                            // command throw this, and the run stops.
                            frm.Hide();
                            Globals.ThisAddIn.Application.Interactive = true;
                            MessageBox.Show("Der manglede en påkrævet parameter i kommandoen: " + cmd + ".");
                            return;
                        }
                        else if (ex is ArgumentException)
                        {
                            // Special message when there are no cases to fetch
                            if (cmd == "GetDataSager")
                            {
                                // An ArgumentException from any other command counts as "nothing
                                // to fetch" and does not stop the loop.
                                ExcludedProceduresMessage.Add("Ingen sager at hente");
                            }
                            else
                            {
                                ExcludedProceduresMessage.Add("Ingen data at hente for " + cmd);
                            }
                        }
                        else
                        {
                            // Any other exception type ends the run at once and shows the
                            // exception text.
                            frm.Hide();
                            Globals.ThisAddIn.Application.Interactive = true;
                            MessageBox.Show("Fejl i eksekvering af kommando: " + cmd + "\nFejl besked: " + ex.Message);
                            return;
                        }
                    }
                }
            }
            // The extra step after the loop fills the display, since it was sized to the command
            // count.
            frm.UpdateValue();
            #endregion
            #region Running Once
            foreach (Excel.Range cell in ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets["DataSettingsSheet"]).Range["DataSettings"])
            {
                // Empty cells in the range have a null Value2 and are skipped.
                if (cell.Value2 == null)
                {
                    continue;
                }
                // This also stamps commands whose failure was only noted. Writing Value2 replaces
                // the command text or formula, so a later run reads the timestamp text instead of
                // the command.
                if (runOnce.Contains(cell.Value2.ToString().Split('^')[0]))
                    cell.Value2 = "Executed: " + DateTime.Now + ".";
            }
            #endregion
            #region Finalize
            // Calculate everything
            Globals.ThisAddIn.Application.ScreenUpdating = false;
            // A full rebuild recalculates every formula, including those in rows that OpretMomsArk
            // just inserted.
            Globals.ThisAddIn.Application.CalculateFullRebuild();
            Globals.ThisAddIn.Application.ScreenUpdating = true;

            // Activate the first sheet
            ((Excel._Worksheet)Globals.ThisAddIn.Application.Worksheets["TastSelv"]).Activate();

            // Close the loading display
            frm.Hide();

            // Build the completion message
            string message = "Procedure gennemført";

            // Show message
            foreach (var item in ExcludedProceduresMessage)
            {
                // Each non-fatal failure collected in the loop becomes one bulleted line under the
                // success text.
                message += "\n - " + item;
            }

            // The box is modal, so Interactive is only restored after the user closes it.
            MessageBox.Show(message);

            // Enable interaction again
            Globals.ThisAddIn.Application.Interactive = true;
            #endregion
        }
        #region Moms
        /// <summary>
        /// Needs the keys kontisheet, imamoms, umamoms and sheetname, and takes prefix as optional.
        /// Any failure, a missing key included, leaves as ArgumentException("Failed"), which
        /// RunSettingsSheet reports as a failed VAT sheet.
        /// </summary>
        private static void OpretMomsArk(Dictionary<string, string> parameters)
        {
            try
            {
                //variable for kontischeet navn
                string kontisheet = parameters["kontisheet"];

                //imaMoms
                string imaMoms = parameters["imamoms"];

                //umaMoms
                string umaMoms = parameters["umamoms"];

                //moms ark navn
                string sheetName = parameters["sheetname"];

                string prefix = "";

                if (parameters.ContainsKey("prefix"))
                {
                    prefix = parameters["prefix"];
                }
                else
                {
                    prefix = "";
                }

                // Example: prefix "A" gives the name "A_moms_alle", and with no prefix it is
                // "_moms_alle".
                string ComboName = prefix + "_moms_alle";

                // Both sheet names are looked up in the active workbook, not in the workbook that
                // holds the settings sheet.
                Excel._Worksheet DataSheet = Globals.ThisAddIn.Application.ActiveWorkbook.Worksheets[kontisheet];

                // Read the used range of the account sheet
                object[,] DataHook = (object[,])DataSheet.UsedRange.get_Value(System.Reflection.Missing.Value);

                // The UsedRange array is 1-based, and row 1 is treated as a heading and skipped.
                object[,] bulkinsert = DataHook;

                LinkedList<Object[]> data = new LinkedList<Object[]>();
                // "_" makes the first data row start a group unless its column 3 holds exactly
                // "_".
                string currentCaseKey = "_";
                // Tracks the target-sheet row that the next list entry will land on. It starts at
                // 8 because writing begins at B8, and every counted AddLast is paired with an
                // increment.
                int int_counter = 8;

                int int_summation_start_pointer = 8;

                // GetLength(0) is the row count, so with 1-based indexing the last row is included
                // by <=.
                for (int i = 2; i <= bulkinsert.GetLength(0); i++)
                {


                    // Column 3 is the group key. An empty cell there throws on ToString, which
                    // ends in the "Failed" exception.
                    string test = bulkinsert[i, 3].ToString();

                    // The 11 slots map to columns B through L on the target sheet.
                    Object[] ins = new Object[11];

                    if (test == currentCaseKey)
                    {
                        ins[0] = test; //moms tekst

                        ins[1] = "";    //Bilags nummer

                        // Source columns 4 and 5 go to D and E, and the amount in column 6 goes to
                        // I.
                        ins[2] = bulkinsert[i, 4];

                        ins[3] = bulkinsert[i, 5];

                        ins[4] = "";

                        ins[5] = "";

                        ins[6] = "";

                        ins[7] = bulkinsert[i, 6];

                        string income = bulkinsert[i, 8].ToString();

                        // double.Parse uses the current culture, so the rate texts must use its
                        // decimal separator. Example: amount 1000 with imamoms 0.25 gives J=250
                        // and K=0.
                        if (income == "IMA")
                        {
                            ins[8] = double.Parse(bulkinsert[i, 6].ToString()) * double.Parse(imaMoms);
                            ins[9] = 0;
                        }
                        else if (income == "UMA")
                        {
                            ins[8] = 0;
                            ins[9] = double.Parse(bulkinsert[i, 6].ToString()) * double.Parse(umaMoms);
                        }
                        else if (income == "UMS")
                        {
                            // UMS fills both J and K from the same amount.
                            ins[8] = double.Parse(bulkinsert[i, 6].ToString()) * double.Parse(imaMoms);
                            ins[9] = double.Parse(bulkinsert[i, 6].ToString()) * double.Parse(umaMoms);
                        }
                        else
                        {
                            // Any other code in column 8 gives zero VAT in both columns.
                            ins[8] = 0;
                            ins[9] = 0;
                        }

                        // Because int_counter equals this entry's own row, L holds amount minus
                        // both VAT columns. For example, 1000-250-0 gives 750.
                        ins[10] = "=i" + int_counter + "-j" + int_counter + "-k" + int_counter;

                        data.AddLast(ins);

                        int_counter += 1;
                    }
                    else
                    {
                        //OpSummering
                        if (i != 2)
                        {
                            // Closes the previous group with a blank row, a sum row and another
                            // blank row. Trace: header 8, blank 9, details 10-11, so int_counter
                            // is 12. The blank goes to 12, and the counter becomes 13.
                            data.AddLast(new Object[] { "", "" });
                            int_counter += 1;

                            // With int_counter at 13, int_counter-2 is 11, so the sums cover rows
                            // 10:11, which are only that group's detail rows.
                            var sum_a = "=SUM(I" + int_summation_start_pointer + ":I" + (int_counter - 2) + ")";
                            var sum_b = "=SUM(J" + int_summation_start_pointer + ":J" + (int_counter - 2) + ")";
                            var sum_c = "=SUM(K" + int_summation_start_pointer + ":K" + (int_counter - 2) + ")";
                            var sum_d = "=SUM(L" + int_summation_start_pointer + ":L" + (int_counter - 2) + ")";

                            data.AddLast(new Object[] { "=B" + int_summation_start_pointer, "", "", "", "", "", "", sum_a, sum_b, sum_c, sum_d });
                            int_counter += 1;

                            data.AddLast(new Object[] { "", "" });
                            int_counter += 1;
                        }

                        // The header row shows the key in B and source column 7 in D, with the
                        // other columns empty.
                        ins[0] = test;  //tekst

                        ins[1] = "";    //Bilags nummer

                        ins[2] = bulkinsert[i, 7];

                        ins[3] = "";

                        ins[4] = "";

                        ins[5] = "";

                        ins[6] = "";

                        ins[7] = "";

                        ins[8] = "";

                        ins[9] = "";

                        ins[10] = "";

                        data.AddLast(ins);
                        int_counter += 1;
                        data.AddLast(new Object[] { "", "" });
                        int_counter += 1;

                        // The start points at the row after the header and its blank row, where
                        // the first detail row will land.
                        int_summation_start_pointer = int_counter;

                        //i skal resettes så ny sag kan igennemgås (vil manglende første del)
                        i = i - 1;
                    }
                    // After a header row, i was stepped back, so the same row is read again. Now
                    // it matches currentCaseKey and is added as the case's first detail row.
                    currentCaseKey = test;
                }

                // This blank row is not counted, so int_counter still points at it, and the last
                // detail row is int_counter-1.
                data.AddLast(new Object[] { "", "" });

                //tilføj sidste sum
                var sum_a2 = "=SUM(I" + int_summation_start_pointer + ":I" + (int_counter - 1) + ")";
                var sum_b2 = "=SUM(J" + int_summation_start_pointer + ":J" + (int_counter - 1) + ")";
                var sum_c2 = "=SUM(K" + int_summation_start_pointer + ":K" + (int_counter - 1) + ")";
                var sum_d2 = "=SUM(L" + int_summation_start_pointer + ":L" + (int_counter - 1) + ")";

                // The final sum row lands at int_counter+1, and that is the last row the named
                // range covers.
                data.AddLast(new Object[] { "=B" + int_summation_start_pointer, "", "", "", "", "", "", sum_a2, sum_b2, sum_c2, sum_d2 });
                
                //Add the rows to be pasted to:
                Excel._Worksheet HookSheet = Globals.ThisAddIn.Application.ActiveWorkbook.Worksheets[sheetName];
                // One row is inserted at row 8 per list entry, so content already at or below row
                // 8 shifts down instead of being overwritten.
                Excel.Range pastePointer = HookSheet.Range["B8"].EntireRow;

                for (int i = 0; (i < data.Count); i++)
                {
                    pastePointer.Insert(System.Reflection.Missing.Value,
                    System.Reflection.Missing.Value);
                }

                //Select the range for pasting
                Excel.Range paste = HookSheet.Range["B8"];

                //Paste the rows one by one, moving down a row each time
                foreach (Object[] process in data)
                {
                    int Count = process.Count();

                    // The width follows each array, so the short {"", ""} spacer rows write only
                    // B:C.
                    paste.Resize[1, Count].Value2 = process;

                    // Moves down one row and keeps the single-cell anchor for the next Resize.
                    paste = paste.Offset[1, System.Reflection.Missing.Value];
                }

                //Name the pasted range
                StringBuilder range = new StringBuilder();
                // Example: sheetname "Moms" and int_counter 12 give "='Moms'!$B$8:$L$13".
                range.Append("='");
                range.Append(sheetName);
                range.Append("'!$B$8:$L$");
                range.Append(int_counter + 1);

                // Adding the name through the sheet's Names makes it local to that sheet.
                Globals.ThisAddIn.Application.ActiveWorkbook.Worksheets[sheetName].Names.Add(ComboName, range.ToString());

                range.Clear();
            }
            catch
            {
                // The original exception is replaced, so callers see only the "Failed" message.
                throw new ArgumentException("Failed");
            }
        }
        #endregion
        #region Data funktioner
        /// <summary>
        /// Needs sheetname and takes prefix as optional. A missing sheetname throws
        /// KeyNotFoundException, which ends the settings run.
        /// </summary>
        private static void GetKontiMedMoms(Dictionary<string, string> parameters)
        {
            string prefix = "";
            if (parameters.ContainsKey("prefix"))
                prefix = parameters["prefix"];

            // The lookup by sheetname that follows expects this call to leave a sheet with that
            // name; the new sheet is then moved after the current last sheet.
            DataHandling.DataSheet(
                Globals.ThisAddIn.Application.Worksheets.Add(),
                parameters["sheetname"],
                'A',
                1,
                new KontiMedMoms(),
                prefix
                );

            ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]]).Move(
                Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count]
                );
        }
        #endregion

    }
}
