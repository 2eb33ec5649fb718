/*
 * Routes command names to the handler methods of Funcs and supplies a helper that gathers distinct
 * labelled values from a named worksheet range. mapCommands pairs each command string with a
 * Command delegate, and some strings map to handlers with different names, such as
 * "ForvaltningsRevCopyRangeToRange" to HandlePageBreaksInForvaltningsRevision. runOnce is a
 * separate set of command names that holds only "CopySheets". UniqueValuesInRange reads the live
 * workbook through Globals.ThisAddIn, so the add-in must be loaded and the named sheet must exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALSAFEN.ExcelRegnskabAddIn.Datapunkter;
using Excel = Microsoft.Office.Interop.Excel;
using System.Windows.Forms;
using Oracle.ManagedDataAccess.Client;


namespace VALSAFEN.ExcelRegnskabAddIn.Logik
{ 
    public partial class Funcs
    {
        /// <summary>
        /// Set of command names kept apart from the dispatch table; "CopySheets" appears in both.
        /// </summary>
        private static HashSet<String> runOnce = new HashSet<String>() { "CopySheets" };

        // Map command string to the methode calls
        private static Dictionary<String, Command> mapCommands =
            new Dictionary<String, Command>()
        {
            { "CopySheets", CopySheets},
            { "GetDataMellemRegning", GetDataMellemRegning},
            { "GetDataStamdata", GetDataStamdata },
            { "GetDataStamdataNu", GetDataStamdataNu },
            { "GetDataStamdataAfd", GetDataStamdataAfd },
            { "GetDataStamdataSelskabNu", GetDataStamdataSelskabNu },
            { "GetDataVALSAFENKontrolMedDato", GetDataVALSAFENKontrolMedDato},
            { "GetDataKapitalKontiSelskab", GetDataKapitalKontiSelskab },
            { "GetDataSelskabetsGnsSaldi", GetDataSelskabetsGnsSaldi},
            { "GetDataPosteringer", GetDataPosteringer},
            { "GetDataPosteringerFordeling", GetDataPosteringerFordeling},
            { "GetDataSager", GetDataSager},
            { "GetDataFordelingSager", GetDataFordelingSager},
            { "IndsætSager", IndsætSager},
            { "IndsætSagerLeg", IndsætSagerLeg},
            { "InsertPicture", InsertPicture},
            { "GetForvaltningsrevisionKonti", GetForvaltningsrevisionKonti},
            { "DistributeNumbersKonti", DistributeNumbersKonti},
            { "GetForvaltningsrevisionTomgangsmåneder", GetForvaltningsrevisionTomgangsmåneder},
            { "DistributeNumbersTomgangsmåneder", DistributeNumbersTomgangsmåneder},
            { "GetForvaltningsrevisionUdlejninger", GetForvaltningsrevisionUdlejninger},
            { "DistributeNumbersUdlejning", DistributeNumbersUdlejning},
            { "GetForvaltningsrevisionVentelister", GetForvaltningsrevisionVentelister},
            { "DistributeNumbersVentelister", DistributeNumbersVentelister},
            { "GetForvaltningsrevisionKlager", GetForvaltningsrevisionKlager},
            { "GetForvaltningsrevisionSygdomme", GetForvaltningsrevisionSygdomme},
            { "GetForvaltningsrevisionMedarbejdere", GetForvaltningsrevisionMedarbejdere},
            { "ForvaltningsRevCopyRangeToRange", HandlePageBreaksInForvaltningsRevision},
            { "Afdelingsliste", Afdelingsliste},
            { "GetKontrolFordelingerMedDato", GetKontrolFordelingerMedDato},
            { "GetKontrolSag", GetKontrolSag},
            { "GetBudgetFordeling", GetBudgetFordeling},
            { "GetBudget", GetBudget},
            { "GetKonto821Fordelinger", GetKonto821Fordelinger},
            { "GetBoligOrg13punkter", GetBoligOrg13punkter},
            { "GetBoligOrg15epunkter", GetBoligOrg15epunkter},
            { "GetDiversePosterAfdeling", GetDiversePosterAfdeling },
            { "AddDataToRange", AddDataToRange},
            { "GetAfdelingsrenter", GetAfdelingsrenter},
            { "GetDiskontoSats", GetDiskontoSats},
            { "HandleAfdelingsRenter_for_Markedsrenter", HandleMarkeds_AfdelingsRenter},
            { "GetBoligSocialePosteringer", GetBoligSocialePosteringer},            
            { "RefreshPivot", RefreshPivot },    
            { "ReCalc", ReCalc },
            { "GetKonto723Fordelinger", GetKonto723Fordelinger },
            { "GetBudgetParlementarisk", GetBudgetParlementarisk },
            { "GetBudgetMedDato", GetBudgetMedDato},
            { "GetLangtidsbudgetData", GetLangtidsbudgetData },
            { "GetEjerforeningPoster", GetEjerforeningPoster },
            { "GetKontiMedMoms", GetKontiMedMoms },
            { "OpretMomsArk", OpretMomsArk },

        };

        // Return an array of unique value from a given range
        // each value is the cell value followed by "###" and the value of the cell at the given column offset
        private static string[] UniqueValuesInRange(string sheetName, string rangeName, int secondRangeOffset)
        {
            // Passing rangeName as both corners yields the range it names, either a defined name
            // or an address such as "A1:A10"; indexing Worksheets by a sheet name that does not
            // exist throws.
            Microsoft.Office.Interop.Excel.Range range = ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets[sheetName]).Range[rangeName, rangeName];
            // hash gives fast duplicate checks, while lstString keeps the first-seen order that a
            // HashSet does not promise.
            HashSet<string> hash = new HashSet<string>();
            List<string> lstString = new List<string>();

            // Each cell of the range is visited, including blank ones, which the check below
            // filters out.
            foreach (Excel.Range cell in range.Cells)
            {
                // Null and whitespace-only cells are skipped, so their offset partner is never
                // read either.
                if (cell.Value != null && !String.IsNullOrWhiteSpace(cell.Value.ToString()))
                {
                    // The "###" marker joins the cell text with its partner's text, for example
                    // "Nord###12".
                    string text = cell.Value.ToString() + "###";

                    // The partner sits in the same row, secondRangeOffset columns to the right; a
                    // negative offset moves left, and 0 pairs the cell with itself.
                    Excel.Range offset = cell.Offset[0, secondRangeOffset];
                    // An empty partner still produces an entry, which then ends in "###".
                    text = text + (offset.Value == null ? "" : offset.Value.ToString());

                    // Duplicates are judged on the combined text, so one cell value with two
                    // different partners gives two entries.
                    if (!hash.Contains(text))
                    {
                        hash.Add(text);
                        lstString.Add(text);
                    }
                }
            }

            // Example: pairs X/1, X/1 and Y/empty collect as ["X###1", "Y###"], which the reversal
            // below turns into ["Y###", "X###1"].
            string[] str = lstString.ToArray();
            // After reversal the last distinct pair found comes first in the result.
            Array.Reverse(str);

            // An empty or all-blank range returns an empty array, not null.
            return str;
        }
    }
}
