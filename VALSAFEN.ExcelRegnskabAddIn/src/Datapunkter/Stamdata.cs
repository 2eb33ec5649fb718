/*
 * Builds a master-data table for one system number and year, turns it so that each field becomes a
 * row, and adds names to the active workbook over the sheet where that table lies. GetData puts
 * the fixed header list ahead of the rows from GetStamdata, which is declared in another part of
 * this partial class, and then swaps rows and columns. MapSpecialCase gets the target sheet and
 * the cell coordinates of the block. It names the sheet's whole used range, a row of department
 * numbers, and an import block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;
using System.Reflection;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    public partial class Stamdata : IDatapunkt
    {
        private readonly string _strSystemNummer;
        private readonly string _strYear;
        /// <summary>
        /// Chooses the name that MapSpecialCase gives the whole used range: rngStamdataAfdelinger
        /// when true, rngStamdata when false.
        /// </summary>
        private readonly bool selskab;
        private readonly bool nu;

        public Stamdata(string strSystemNummer, string strYear, bool selskab = true, bool nu = false)
        {
            _strSystemNummer = strSystemNummer;
            _strYear = strYear;
            this.selskab = selskab;
            this.nu = nu;
        }
        public IEnumerable<ICollection<object>> GetData()
        {
            // Position j in this list must match column j of every row from GetStamdata, because
            // that column becomes output row j.
            var headers = new[]{"AFD_NR","YEAR","AFD_NAVN_FF","ADR_FF","POSTNR_FF","BY_FF","TLF_FF","FAX_FF","E_MAIL_FF","CVR_FF","BLF_NR_SELSK","AFD_NAVN_SELSK","BLF_NR_AFD","AFD_NAVN","ADR","POSTNR","BYNAVN","MATRIKEL","MATRIKEL_TXT","BBR_NR","TLF","FAX","E_MAIL","CVR_NR","START_DAG","SLUT_DAG","KOMMUNENR","NAVN_K","ADR_K","POSTNR_K","BY_K","TLF_K","FAX_K","E_MAIL_K","IBRUGTAGNING","LBF_STOTTE_DT","LBF_STOTTE","ANT_LEJL","BRUTTO_AREAL","BYGGEART","BEBOERHUS","SELSKABSLOKALER","VASKERI","VASKEMASKINER","VANDINSTAL","REGNVAND_NEDSIV","REGNVAND_GENANV","RODZONEANLAEG","BIOVAERK","SORT_AFFALD_INDE","SORT_AFFALD_UDE","VAND_INDIV","VAND_KOLLEKTIVT","VARME_INDIV","VARME_KOLLEKTIVT","EL_INDIV","EL_KOLLEKTIVT","FJERNVARME","CENTRALVARME_OLIE","CENTRALVARME_GAS","OVNE","ELPANELER","SOLVARME","VARMEPUMPE","BIOGAS","M2_ALMEN","M2_UNGDOM","M2_GAMLE","M2_PLEJE","M2_HYBLER","M2_ERHVERV","M2_INST","M2_FAELLES","M2_GARAGER","M2_KAELDER","ANT_ALMEN","ANT_UNGDOM","ANT_GAMLE","ANT_PLEJE","ANT_HYBLER","ANT_ERHVERV","ANT_INST","ANT_FAELLES","ANT_GARAGER","ANT_KAELDER","ENH_ALMEN","ENH_UNGDOM","ENH_GAMLE","ENH_ERHVERV","ENH_INST","ENH_FAELLES","ENH_GARAGER","ENH_KAELDER","M2_ALMEN_R1","M2_ALMEN_R2","M2_ALMEN_R3","M2_ALMEN_R4","M2_ALMEN_R5","M2_ALMEN_R6","M2_ALMEN_R7","M2_ALMEN_R8","M2_UNGDOM_R1","M2_UNGDOM_R2","M2_GAMLE_R1","M2_GAMLE_R2","M2_GAMLE_R3","M2_GAMLE_R4","M2_GAMLE_R5","ANT_ALMEN_R1","ANT_ALMEN_R2","ANT_ALMEN_R3","ANT_ALMEN_R4","ANT_ALMEN_R5","ANT_ALMEN_R6","ANT_ALMEN_R7","ANT_ALMEN_R8","ANT_UNGDOM_R1","ANT_UNGDOM_R2","ANT_GAMLE_R1","ANT_GAMLE_R2","ANT_GAMLE_R3","ANT_GAMLE_R4","ANT_GAMLE_R5","LEJE_ALMEN","LEJE_UNGDOM","LEJE_GAMLE","FORH_DATO_ALMEN","FORH_PR_M2_ALMEN","FORH_PR_M2_PCT_ALMEN","FORH_IALT_ALMEN","FORH_DATO_UNGDOM","FORH_PR_M2_UNGDOM","FORH_PR_M2_PCT_UNGDOM","FORH_IALT_UNGDOM","ADM_GRUND_1","ADM_GRUND_2","ADM_FULD","ADM_PLUS","ADM_BASIS","ADM_ANTENNE","ADM_TELEFON","ADM_VARME_1","ADM_VARME_2","ADM_VARME_3","ADM_VARME_4","ADM_VAND_1","ADM_VAND_2","ADM_VAND_3","ADM_VAND_4","ADM_EL","ADM_STUDIE","ADM_EJERF","ADM_AKB_1","ADM_AKB_2","ADM_AKB_3","ADM_AKB_4","ADM_AKB_5","ADM_AKB_6","ADM_AKB_7","ADM_AKB_8","ADM_AKB_9","ADM_AKB_10","ADM_AKB_11","ADM_AKB_12","ADM_AKB_13","ADM_AKB_14","ADM_AKB_15","ADM_AKB_16","AFD_NR_SELSK","FULDPAKKE031","FULDPAKKE032","GRUNDPAKKE031","GRUNDPAKKE032","MELLEMPAKKE031","MELLEMPAKKE032","INGEN_TV","CVR_NR_SELSK","VUR_DATO","K_GRUND","VUR_DATO_1","K_GRUND_1","VUR_DATO_2","K_GRUND_2","AREAL_MAT","AREAL_VEJ","M2_ALMEN_P","ANT_ALMEN_P","ENH_ALMEN_P","K_EJD_VAERDI","K_EJD_VAERDI_1","K_EJD_VAERDI_2"};
            
            // The header row goes first, so after the swap each output row begins with its field
            // name.
            var dataRaw = new[] { headers }.Concat(GetStamdata());
            var data = dataRaw.ToArray();
            // The width comes from the header row, so only as many columns of each row are read as
            // there are headers, and any extra columns are dropped.
            int outerLength = data[0].Length;
            int innerLength = data.Count();

            var result = new string[outerLength][];

            result[0] = new string[innerLength];

            // Trasponering af matrix:
            for (int i = 0; i < innerLength; i++)
            {
                for (int j = 0; j < outerLength; j++)
                {
                    if (i == 0)
                    {
                        // On the first input row each output row gets one slot per input row,
                        // header included; this also replaces the result[0] array set up before
                        // the loop.
                        result[j] = new string[innerLength];
                    }
                    // Example: with 3 headers and 2 data rows, result[1] becomes {headers[1],
                    // row1[1], row2[1]}.
                    result[j][i] = data[i][j];
                }
            }
            return result;
        }
        public bool MapSpecialCase(Excel.Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            if (selskab)
                Globals.ThisAddIn.Application.ActiveWorkbook.Names.Add("rngStamdataAfdelinger", worksheet.UsedRange, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
            else
                Globals.ThisAddIn.Application.ActiveWorkbook.Names.Add("rngStamdata", worksheet.UsedRange, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);

            // Example: with startCellLetter 'A' and startNumber "5" this gives
            // "='Sheet'!$B$4:$IV$4". That is the row just above startNumber, from the column after
            // the start letter out to column IV. int.Parse throws FormatException if startNumber
            // is not an integer.
            string formula = "='" + worksheetName + "'!$" + (char)(startCellLetter + 1) + '$' + (int.Parse(startNumber)-1) + ":$IV$" + (int.Parse(startNumber) + - 1);
            Globals.ThisAddIn.Application.ActiveWorkbook.Names.Add("rngStamDataAfdNr", formula);

            var strBuild = new System.Text.StringBuilder();
            strBuild.Append("='");
            strBuild.Append(worksheetName);
            strBuild.Append("'!$");
            strBuild.Append(startCellLetter);
            strBuild.Append('$');
            // Example: with 'A', "5" and endNumber "20" this gives "='Sheet'!$A$7:$GB$20",
            // starting two rows below startNumber.
            strBuild.Append(int.Parse(startNumber) + 2);
            strBuild.Append(":$GB$");
            strBuild.Append(endNumber);

            Globals.ThisAddIn.Application.ActiveWorkbook.Names.Add("rngStamDataImport", strBuild.ToString());
            strBuild.Clear();
            // Returns true on every path that gets here, whatever the arguments.
            return true;
        }
    }
}
