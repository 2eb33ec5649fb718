/*
 * Reads master-data rows from Oracle and flattens each one into a fixed-length array of strings.
 * GetStamdata opens a connection, picks one of four command factories from the selskab and nu
 * flags, and hands that factory and Create to Database.GetData, which calls Create once per data
 * record. Rows are yielded lazily, so the connection stays open until the caller finishes or
 * disposes the enumeration. A column's slot in the array is set only by the order in which Create
 * reads it, so that read order is part of the output shape.
 */
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;
using System.Data;

using VALSAFEN.ExcelRegnskabAddIn.Logik;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
  // ReSharper disable once InconsistentNaming
  public partial class Stamdata : IDatapunkt
  {
    // ReSharper disable once InconsistentNaming
    public static string[] Create(IDataRecord dataRecord)
    {
      // The size must equal the number of reads below. Exactly 191 columns are read, so i ends at
      // 191. Adding a read without growing the array throws IndexOutOfRangeException at the new
      // write. Growing the array without adding a read leaves the trailing entries null.
      var stamdata = new string[191];
      // i is the running slot index. Each step stores a value and then increments i, so slot n
      // holds the (n+1)th column read. For example, AFD_NR goes to slot 0, Year to slot 1 and
      // AFD_NAVN_FF to slot 2.
      var i = 0;
      // Each value is converted with ToString. A database NULL arrives as DBNull and becomes an
      // empty string, and numbers or dates take the current culture's text format. If the result
      // set lacks a named column, the indexer throws and the whole row fails.
      stamdata[i] = dataRecord["AFD_NR"].ToString();
      i++;
      stamdata[i] = dataRecord["Year"].ToString();
      i++;
      stamdata[i] = dataRecord["AFD_NAVN_FF"].ToString();
      i++;
      stamdata[i] = dataRecord["ADR_FF"].ToString();
      i++;
      stamdata[i] = dataRecord["POSTNR_FF"].ToString();
      i++;
      stamdata[i] = dataRecord["BY_FF"].ToString();
      i++;
      stamdata[i] = dataRecord["TLF_FF"].ToString();
      i++;
      stamdata[i] = dataRecord["FAX_FF"].ToString();
      i++;
      stamdata[i] = dataRecord["E_MAIL_FF"].ToString();
      i++;
      stamdata[i] = dataRecord["CVR_FF"].ToString();
      i++;
      stamdata[i] = dataRecord["BLF_NR_SELSK"].ToString();
      i++;
      stamdata[i] = dataRecord["AFD_NAVN_SELSK"].ToString();
      i++;
      stamdata[i] = dataRecord["BLF_NR_AFD"].ToString();
      i++;
      stamdata[i] = dataRecord["AFD_NAVN"].ToString();
      i++;
      stamdata[i] = dataRecord["ADR"].ToString();
      i++;
      stamdata[i] = dataRecord["POSTNR"].ToString();
      i++;
      stamdata[i] = dataRecord["BYNAVN"].ToString();
      i++;
      stamdata[i] = dataRecord["MATRIKEL"].ToString();
      i++;
      stamdata[i] = dataRecord["MATRIKEL_TXT"].ToString();
      i++;
      stamdata[i] = dataRecord["BBR_NR"].ToString();
      i++;
      stamdata[i] = dataRecord["TLF"].ToString();
      i++;
      stamdata[i] = dataRecord["FAX"].ToString();
      i++;
      stamdata[i] = dataRecord["E_MAIL"].ToString();
      i++;
      stamdata[i] = dataRecord["CVR_NR"].ToString();
      i++;
      // START_DAG lands in slot 24 and SLUT_DAG in slot 25. Inserting or removing any earlier read
      // shifts these and every later slot by one.
      stamdata[i] = dataRecord["START_DAG"].ToString();
      i++;
      stamdata[i] = dataRecord["SLUT_DAG"].ToString();
      i++;
      stamdata[i] = dataRecord["KOMMUNENR"].ToString();
      i++;
      stamdata[i] = dataRecord["NAVN_K"].ToString();
      i++;
      stamdata[i] = dataRecord["ADR_K"].ToString();
      i++;
      stamdata[i] = dataRecord["POSTNR_K"].ToString();
      i++;
      stamdata[i] = dataRecord["BY_K"].ToString();
      i++;
      stamdata[i] = dataRecord["TLF_K"].ToString();
      i++;
      stamdata[i] = dataRecord["FAX_K"].ToString();
      i++;
      stamdata[i] = dataRecord["E_MAIL_K"].ToString();
      i++;
      stamdata[i] = dataRecord["IBRUGTAGNING"].ToString();
      i++;
      stamdata[i] = dataRecord["LBF_STOTTE_DT"].ToString();
      i++;
      stamdata[i] = dataRecord["LBF_STOTTE"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_LEJL"].ToString();
      i++;
      stamdata[i] = dataRecord["BRUTTO_AREAL"].ToString();
      i++;
      stamdata[i] = dataRecord["BYGGEART"].ToString();
      i++;
      stamdata[i] = dataRecord["BEBOERHUS"].ToString();
      i++;
      stamdata[i] = dataRecord["SELSKABSLOKALER"].ToString();
      i++;
      stamdata[i] = dataRecord["VASKERI"].ToString();
      i++;
      stamdata[i] = dataRecord["VASKEMASKINER"].ToString();
      i++;
      stamdata[i] = dataRecord["VANDINSTAL"].ToString();
      i++;
      stamdata[i] = dataRecord["REGNVAND_NEDSIV"].ToString();
      i++;
      stamdata[i] = dataRecord["REGNVAND_GENANV"].ToString();
      i++;
      stamdata[i] = dataRecord["RODZONEANLAEG"].ToString();
      i++;
      stamdata[i] = dataRecord["BIOVAERK"].ToString();
      i++;
      stamdata[i] = dataRecord["SORT_AFFALD_INDE"].ToString();
      i++;
      stamdata[i] = dataRecord["SORT_AFFALD_UDE"].ToString();
      i++;
      stamdata[i] = dataRecord["VAND_INDIV"].ToString();
      i++;
      stamdata[i] = dataRecord["VAND_KOLLEKTIVT"].ToString();
      i++;
      stamdata[i] = dataRecord["VARME_INDIV"].ToString();
      i++;
      stamdata[i] = dataRecord["VARME_KOLLEKTIVT"].ToString();
      i++;
      stamdata[i] = dataRecord["EL_INDIV"].ToString();
      i++;
      stamdata[i] = dataRecord["EL_KOLLEKTIVT"].ToString();
      i++;
      stamdata[i] = dataRecord["FJERNVARME"].ToString();
      i++;
      stamdata[i] = dataRecord["CENTRALVARME_OLIE"].ToString();
      i++;
      stamdata[i] = dataRecord["CENTRALVARME_GAS"].ToString();
      i++;
      stamdata[i] = dataRecord["OVNE"].ToString();
      i++;
      stamdata[i] = dataRecord["ELPANELER"].ToString();
      i++;
      stamdata[i] = dataRecord["SOLVARME"].ToString();
      i++;
      stamdata[i] = dataRecord["VARMEPUMPE"].ToString();
      i++;
      stamdata[i] = dataRecord["BIOGAS"].ToString();
      i++;
      // M2_ALMEN lands in slot 65. The M2_, ANT_ and ENH_ groups follow in that order, so
      // ANT_ALMEN is slot 75 and ENH_ALMEN is slot 85.
      stamdata[i] = dataRecord["M2_ALMEN"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_UNGDOM"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_GAMLE"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_PLEJE"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_HYBLER"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_ERHVERV"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_INST"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_FAELLES"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_GARAGER"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_KAELDER"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_ALMEN"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_UNGDOM"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_GAMLE"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_PLEJE"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_HYBLER"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_ERHVERV"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_INST"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_FAELLES"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_GARAGER"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_KAELDER"].ToString();
      i++;
      stamdata[i] = dataRecord["ENH_ALMEN"].ToString();
      i++;
      stamdata[i] = dataRecord["ENH_UNGDOM"].ToString();
      i++;
      stamdata[i] = dataRecord["ENH_GAMLE"].ToString();
      i++;
      stamdata[i] = dataRecord["ENH_ERHVERV"].ToString();
      i++;
      stamdata[i] = dataRecord["ENH_INST"].ToString();
      i++;
      stamdata[i] = dataRecord["ENH_FAELLES"].ToString();
      i++;
      stamdata[i] = dataRecord["ENH_GARAGER"].ToString();
      i++;
      stamdata[i] = dataRecord["ENH_KAELDER"].ToString();
      i++;
      // The per-range area columns start here at slot 93 with M2_ALMEN_R1. The ALMEN series has
      // eight entries, UNGDOM has two and GAMLE has five, so M2_GAMLE_R5 ends at slot 107.
      stamdata[i] = dataRecord["M2_ALMEN_R1"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_ALMEN_R2"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_ALMEN_R3"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_ALMEN_R4"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_ALMEN_R5"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_ALMEN_R6"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_ALMEN_R7"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_ALMEN_R8"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_UNGDOM_R1"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_UNGDOM_R2"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_GAMLE_R1"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_GAMLE_R2"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_GAMLE_R3"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_GAMLE_R4"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_GAMLE_R5"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_ALMEN_R1"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_ALMEN_R2"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_ALMEN_R3"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_ALMEN_R4"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_ALMEN_R5"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_ALMEN_R6"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_ALMEN_R7"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_ALMEN_R8"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_UNGDOM_R1"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_UNGDOM_R2"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_GAMLE_R1"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_GAMLE_R2"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_GAMLE_R3"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_GAMLE_R4"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_GAMLE_R5"].ToString();
      i++;
      // LEJE_ALMEN is slot 123. The FORH_ block after it repeats the same four columns for ALMEN
      // (slots 126 to 129) and UNGDOM (slots 130 to 133).
      stamdata[i] = dataRecord["LEJE_ALMEN"].ToString();
      i++;
      stamdata[i] = dataRecord["LEJE_UNGDOM"].ToString();
      i++;
      stamdata[i] = dataRecord["LEJE_GAMLE"].ToString();
      i++;
      stamdata[i] = dataRecord["FORH_DATO_ALMEN"].ToString();
      i++;
      stamdata[i] = dataRecord["FORH_PR_M2_ALMEN"].ToString();
      i++;
      stamdata[i] = dataRecord["FORH_PR_M2_PCT_ALMEN"].ToString();
      i++;
      stamdata[i] = dataRecord["FORH_IALT_ALMEN"].ToString();
      i++;
      stamdata[i] = dataRecord["FORH_DATO_UNGDOM"].ToString();
      i++;
      stamdata[i] = dataRecord["FORH_PR_M2_UNGDOM"].ToString();
      i++;
      stamdata[i] = dataRecord["FORH_PR_M2_PCT_UNGDOM"].ToString();
      i++;
      stamdata[i] = dataRecord["FORH_IALT_UNGDOM"].ToString();
      i++;
      // The ADM_ columns occupy slots 134 to 167, ending with ADM_AKB_16 in slot 167.
      stamdata[i] = dataRecord["ADM_GRUND_1"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_GRUND_2"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_FULD"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_PLUS"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_BASIS"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_ANTENNE"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_TELEFON"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_VARME_1"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_VARME_2"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_VARME_3"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_VARME_4"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_VAND_1"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_VAND_2"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_VAND_3"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_VAND_4"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_EL"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_STUDIE"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_EJERF"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_AKB_1"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_AKB_2"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_AKB_3"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_AKB_4"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_AKB_5"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_AKB_6"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_AKB_7"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_AKB_8"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_AKB_9"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_AKB_10"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_AKB_11"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_AKB_12"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_AKB_13"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_AKB_14"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_AKB_15"].ToString();
      i++;
      stamdata[i] = dataRecord["ADM_AKB_16"].ToString();
      i++;
      // AFD_NR_SELSK is read here at slot 168, far from AFD_NR in slot 0. Positions follow this
      // read sequence, not any grouping by column name, so keep the sequence unchanged when
      // editing.
      stamdata[i] = dataRecord["AFD_NR_SELSK"].ToString();
      i++;
      stamdata[i] = dataRecord["FULDPAKKE031"].ToString();
      i++;
      stamdata[i] = dataRecord["FULDPAKKE032"].ToString();
      i++;
      stamdata[i] = dataRecord["GRUNDPAKKE031"].ToString();
      i++;
      stamdata[i] = dataRecord["GRUNDPAKKE032"].ToString();
      i++;
      stamdata[i] = dataRecord["MELLEMPAKKE031"].ToString();
      i++;
      stamdata[i] = dataRecord["MELLEMPAKKE032"].ToString();
      i++;
      stamdata[i] = dataRecord["INGEN_TV"].ToString();
      i++;
      // CVR_NR_SELSK is slot 176. The valuation columns after it come in date and value pairs,
      // VUR_DATO with K_GRUND, then the _1 and _2 variants.
      stamdata[i] = dataRecord["CVR_NR_SELSK"].ToString();
      i++;
      stamdata[i] = dataRecord["VUR_DATO"].ToString();
      i++;
      stamdata[i] = dataRecord["K_GRUND"].ToString();
      i++;
      stamdata[i] = dataRecord["VUR_DATO_1"].ToString();
      i++;
      stamdata[i] = dataRecord["K_GRUND_1"].ToString();
      i++;
      stamdata[i] = dataRecord["VUR_DATO_2"].ToString();
      i++;
      stamdata[i] = dataRecord["K_GRUND_2"].ToString();
      i++;
      stamdata[i] = dataRecord["AREAL_MAT"].ToString();
      i++;
      stamdata[i] = dataRecord["AREAL_VEJ"].ToString();
      i++;
      stamdata[i] = dataRecord["M2_ALMEN_P"].ToString();
      i++;
      stamdata[i] = dataRecord["ANT_ALMEN_P"].ToString();
      i++;
      stamdata[i] = dataRecord["ENH_ALMEN_P"].ToString();
      i++;
      stamdata[i] = dataRecord["K_EJD_VAERDI"].ToString();
      i++;
      stamdata[i] = dataRecord["K_EJD_VAERDI_1"].ToString();
      i++;
      // K_EJD_VAERDI_2 is the last read and fills slot 190, the final index of the 191-element
      // array.
      stamdata[i] = dataRecord["K_EJD_VAERDI_2"].ToString();
      i++;
      // Every slot is filled when the array is returned, because the reads cover indices 0 to 190
      // without gaps.
      return stamdata;
    }

    /// <summary>
    /// Because this is an iterator method, none of its body runs until the caller starts
    /// enumerating. The using block disposes the connection only when enumeration completes or the
    /// enumerator is disposed. Leaving a foreach early therefore still closes it, but keeping a
    /// half-consumed enumerator keeps the connection open.
    /// </summary>
    private IEnumerable<string[]> GetStamdata()
    {
      using (var connection = new OracleConnection(Logik.Database.ConnectionString()))
      {
        // The connection must be opened before GetData runs, because GetData assigns it to the
        // command and executes a reader on it without opening it.
        connection.Open();
        // The two flags select among four command factories. Each branch passes the chosen factory
        // and Create to GetData and re-yields its rows unchanged. For example, selskab true with
        // nu false uses GetStamdataCommand.
        if (selskab)
        {
          if (nu)
          {
            // GetData throws ArgumentException when the query returns no rows, so an empty result
            // surfaces as an exception during enumeration rather than as an empty sequence.
            foreach (var row in Logik.Database.GetData(connection, GetStamdataNuSelskabCommand, Create))
            {
              yield return row;
            }
          }
          else
          {
            foreach (var row in Logik.Database.GetData(connection, GetStamdataCommand, Create))
            {
              yield return row;
            }
          }
        }
        else
        {
          // With selskab false the NotSelskab factories are used, and nu again chooses between the
          // Nu variant and the plain one.
          if (nu)
          {
            foreach (var row in Logik.Database.GetData(connection, GetStamdataNuNotSelskabCommand, Create))
            {
              yield return row;
            }
          }
          else
          {
            foreach (var row in Logik.Database.GetData(connection, GetStamdataNotSelskabCommand, Create))
            {
              yield return row;
            }
          }
        }
      }
    }
  }
}
