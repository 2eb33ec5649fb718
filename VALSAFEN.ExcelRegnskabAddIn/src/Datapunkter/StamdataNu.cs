/*
 * Builds, without running it, an Oracle command that calls the stored procedure
 * gls_eco.getStamdataNu through the connection it is given. The command carries a ref-cursor
 * parameter, two Varchar2 output parameters and a long run of typed input parameters, all added in
 * one fixed sequence. Only the first input, i_afd_nr, gets a value here, taken from the instance
 * field _strSystemNummer; every other input is created with no value assigned in this method.
 * ODP.NET binds parameters by position unless BindByName is switched on, and this code leaves it
 * at its default, so the order of the Add calls has to match the procedure's argument list
 * exactly. The finished command goes back to the caller, who does anything further with it:
 * setting the remaining inputs, executing it, reading the cursor and outputs, and disposing of it.
 */
using System;
using System.Data.OleDb;
using Excel = Microsoft.Office.Interop.Excel;
using System.Data;
using Oracle.ManagedDataAccess.Client;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    public partial class Stamdata : IDatapunkt
    {
        #region Instans metoder

        #region DBCommand init

        /// <summary>
        /// Creates a fresh OracleCommand on every call, so each caller gets its own parameter
        /// collection and no values carry over between uses. The connection is only attached. Its
        /// open or closed state is not checked or changed, so it must be open before the returned
        /// command is executed. Because the disposable command is returned rather than disposed,
        /// the receiving code must dispose of it.
        /// </summary>
        private OracleCommand GetStamdataNuNotSelskabCommand(OracleConnection oracleConnection)
        {
            OracleCommand oracleCommand = new OracleCommand();

            // Assigning the connection here is what lets the returned command run without further
            // setup. If this line were removed, executing the command would fail with no
            // connection. The same OracleConnection object may be shared with other commands, and
            // this method does not open, close or dispose of it.
            oracleCommand.Connection = oracleConnection;

            // With CommandType set to StoredProcedure on the next line, CommandText holds only the
            // schema-qualified procedure name, not a SQL statement. The provider builds the call
            // from this name plus the parameter collection. Changing the schema or package prefix
            // changes which database object is called.
            oracleCommand.CommandText = "gls_eco.getStamdataNu";
            
            // Without StoredProcedure the provider would try to run the bare name as SQL text, and
            // the parameter collection would not be turned into procedure arguments. This setting
            // must be in place before execution, but it does not matter that it is set before the
            // parameters are added.
            oracleCommand.CommandType = System.Data.CommandType.StoredProcedure;

            // The cursor parameter comes first, ahead of every input, because binding is
            // positional. Its position in the collection has to match the procedure's first
            // argument. It is declared InputOutput, and after execution its Value is where the
            // procedure's result set comes back. The names given to the parameters are not used to
            // match arguments while BindByName stays false.
            oracleCommand.Parameters.Add(new OracleParameter("getStamdataNu_cur", OracleDbType.RefCursor, ParameterDirection.InputOutput));
            // o_status and o_text are Output Varchar2 parameters the procedure fills in. The code
            // sets no Size on them, so their values can only be read from the parameters after the
            // command has been executed.
            oracleCommand.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2, ParameterDirection.Output));
            oracleCommand.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2, ParameterDirection.Output));

            // Add returns the parameter it added, so the Value assignment on the same statement
            // lands on i_afd_nr itself. The field is read at the moment the command is built.
            // Later changes to _strSystemNummer do not reach a command that already exists.
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.Varchar2, ParameterDirection.Input)).Value = _strSystemNummer;
            // This parameter and all the inputs after it are created with no Value assigned in
            // this method. They still take up their slots in the positional list, which keeps
            // every later input aligned with the right procedure argument.
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_nr_selsk", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_afd_navn_ff", OracleDbType.Varchar2, ParameterDirection.Input));
            
			// The _ff-suffixed inputs, through i_cvr_ff, are all Varchar2. Any value given to them
			// is sent as text, so numeric-looking content such as i_postnr_ff or i_cvr_ff keeps
			// its exact characters instead of being converted to a number.
			oracleCommand.Parameters.Add(new OracleParameter("i_adr_ff", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_postnr_ff", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_by_ff", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_tlf_ff", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_fax_ff", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_e_mail_ff", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_cvr_ff", OracleDbType.Varchar2, ParameterDirection.Input));

            // i_blf_nr_selsk is typed Decimal even though the inputs on either side are Varchar2.
            // A value set on it later must be convertible to a number, or the provider rejects it
            // when the command runs.
            oracleCommand.Parameters.Add(new OracleParameter("i_blf_nr_selsk", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_navn_selsk", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_cvr_nr_selsk", OracleDbType.Varchar2, ParameterDirection.Input));
            
            // The block starting with i_blf_nr_afd mirrors the _selsk and _ff groups before it: a
            // Decimal number first, followed by name, address and contact inputs as Varchar2. The
            // order is fixed by the procedure signature, not by how the fields are grouped here.
            oracleCommand.Parameters.Add(new OracleParameter("i_blf_nr_afd", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_navn", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_adr", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_postnr", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_bynavn", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_matrikel", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_matrikel_txt", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_bbr_nr", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_tlf", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_fax", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_e_mail", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_cvr_nr", OracleDbType.Varchar2, ParameterDirection.Input));
            // i_start_dag and i_slut_dag are Varchar2, not a date type. Any dates set on them
            // travel as text, so their format has to be one the procedure can read.
            oracleCommand.Parameters.Add(new OracleParameter("i_start_dag", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_slut_dag", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_kommunenr", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_navn_k", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_adr_k", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_postnr_k", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_by_k", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_tlf_k", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_fax_k", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_e_mail_k", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_ibrugtagning", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_lbf_stotte_dt", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_lbf_stotte", OracleDbType.Varchar2, ParameterDirection.Input));
            // i_ant_lejl and i_brutto_areal are the only Decimal inputs inside this stretch of
            // Varchar2 inputs. Values for them must be numeric.
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_lejl", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_brutto_areal", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_byggeart", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_beboerhus", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_selskabslokaler", OracleDbType.Varchar2, ParameterDirection.Input));

            // From i_vaskeri through i_biogas every input is Varchar2. Inserting a new one
            // anywhere in this run shifts every later Decimal input, such as the m2 group, onto
            // the wrong procedure argument.
            oracleCommand.Parameters.Add(new OracleParameter("i_vaskeri", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_vaskemaskiner", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_vandinstal", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_regnvand_nedsiv", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_regnvand_genanv", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_rodzoneanlaeg", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_biovaerk", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_sort_affald_inde", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_sort_affald_ude", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_vand_indiv", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_vand_kollektivt", OracleDbType.Varchar2, ParameterDirection.Input));
            // This entry sits between i_vand_kollektivt and i_varme_kollektivt. Under positional
            // binding, its place in the list decides which procedure argument receives it, not its
            // name.
            oracleCommand.Parameters.Add(new OracleParameter("IN", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_varme_kollektivt", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_el_indiv", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_el_kollektivt", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_fjernvarme", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_centralvarme_olie", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_centralvarme_gas", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_ovne", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_elpaneler", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_solvarme", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_varmepumpe", OracleDbType.Varchar2, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_biogas", OracleDbType.Varchar2, ParameterDirection.Input));
            // The i_m2_ inputs follow a fixed suffix order: almen, ungdom, gamle, pleje, hybler,
            // erhverv, inst, faelles, garager, kaelder. All of them are Decimal.
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_almen", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_ungdom", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_gamle", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_pleje", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_hybler", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_erhverv", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_inst", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_faelles", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_garager", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_kaelder", OracleDbType.Decimal, ParameterDirection.Input));
			// The i_ant_ inputs repeat the same ten suffixes in the same order as the i_m2_ group.
			// A suffix added to one group has to be placed at the matching position in the other,
			// and in the procedure, to keep the columns lined up.
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_almen", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_ungdom", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_gamle", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_pleje", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_hybler", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_erhverv", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_inst", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_faelles", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_garager", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_kaelder", OracleDbType.Decimal, ParameterDirection.Input));
			// The i_enh_ group does not follow the same pattern. It has almen, ungdom, gamle and
			// erhverv, then the _p trio of i_m2_almen_p, i_ant_almen_p and i_enh_almen_p, then
			// inst, faelles, garager and kaelder. There is no pleje or hybler entry. Copying the
			// order of the groups above would misalign every argument from here on.
			oracleCommand.Parameters.Add(new OracleParameter("i_enh_almen", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_enh_ungdom", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_enh_gamle", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_enh_erhverv", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_almen_p", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_almen_p", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_enh_almen_p", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_enh_inst", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_enh_faelles", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_enh_garager", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_enh_kaelder", OracleDbType.Decimal, ParameterDirection.Input));
			// The numbered i_m2_ inputs run almen r1 to r8, then ungdom r1 to r2, then gamle r1 to
			// r5, all Decimal. The i_ant_ block that follows uses the same counts in the same
			// order.
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_almen_r1", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_almen_r2", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_almen_r3", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_almen_r4", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_almen_r5", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_almen_r6", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_almen_r7", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_almen_r8", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_ungdom_r1", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_ungdom_r2", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_gamle_r1", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_gamle_r2", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_gamle_r3", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_gamle_r4", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_m2_gamle_r5", OracleDbType.Decimal, ParameterDirection.Input));
			// This block matches the i_m2_..._rN block just above it: almen r1 to r8, ungdom r1 to
			// r2, gamle r1 to r5. Keeping the two in step is what keeps each value on the right
			// argument.
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_almen_r1", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_almen_r2", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_almen_r3", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_almen_r4", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_almen_r5", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_almen_r6", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_almen_r7", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_almen_r8", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_ungdom_r1", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_ungdom_r2", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_gamle_r1", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_gamle_r2", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_gamle_r3", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_gamle_r4", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ant_gamle_r5", OracleDbType.Decimal, ParameterDirection.Input));
			// The three i_leje_ inputs cover almen, ungdom and gamle in the same order used by the
			// r-series and the forh groups that follow.
			oracleCommand.Parameters.Add(new OracleParameter("i_leje_almen", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_leje_ungdom", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_leje_gamle", OracleDbType.Decimal, ParameterDirection.Input));
			// Each forh group has four inputs: a Varchar2 dato, then Decimal pr_m2, pr_m2_pct and
			// ialt. The groups repeat for almen, ungdom and gamle. Only the dato input is text, so
			// a date set on it must be a string the procedure can read.
			oracleCommand.Parameters.Add(new OracleParameter("i_forh_dato_almen", OracleDbType.Varchar2, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_forh_pr_m2_almen", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_forh_pr_m2_pct_almen", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_forh_ialt_almen", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_forh_dato_ungdom", OracleDbType.Varchar2, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_forh_pr_m2_ungdom", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_forh_pr_m2_pct_ungdom", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_forh_ialt_ungdom", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_forh_dato_gamle", OracleDbType.Varchar2, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_forh_pr_m2_gamle", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_forh_pr_m2_pct_gamle", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_forh_ialt_gamle", OracleDbType.Decimal, ParameterDirection.Input));
			// The i_ny_forh_ groups reuse exactly the four-input pattern and the almen, ungdom,
			// gamle order of the i_forh_ groups above. The two sets are separate arguments and are
			// never merged.
			oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_dato_almen", OracleDbType.Varchar2, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_pr_m2_almen", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_pr_m2_pct_almen", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_ialt_almen", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_dato_ungdom", OracleDbType.Varchar2, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_pr_m2_ungdom", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_pr_m2_pct_ungdom", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_ialt_ungdom", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_dato_gamle", OracleDbType.Varchar2, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_pr_m2_gamle", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_pr_m2_pct_gamle", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_ialt_gamle", OracleDbType.Decimal, ParameterDirection.Input));
			// The i_adm_ inputs are all Decimal. They include numbered runs such as varme_1 to
			// varme_4, vand_1 to vand_4 and akb_1 to akb_16. Any numeric value set on them passes
			// straight through, and text would fail conversion when the command runs.
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_grund_1", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_grund_2", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_fuld", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_plus", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_basis", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_antenne", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_telefon", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_varme_1", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_varme_2", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_varme_3", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_varme_4", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_vand_1", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_vand_2", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_vand_3", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_vand_4", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_el", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_studie", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_ejerf", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_1", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_2", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_3", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_4", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_5", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_6", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_7", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_8", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_9", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_10", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_11", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_12", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_13", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_14", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_15", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_16", OracleDbType.Decimal, ParameterDirection.Input));
			// The pakke inputs come in 031 and 032 pairs for fuld, grund and mellem, followed by
			// i_ingen_tv. All of them are Decimal.
			oracleCommand.Parameters.Add(new OracleParameter("i_fuldpakke031", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_fuldpakke032", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_grundpakke031", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_grundpakke032", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_mellempakke031", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_mellempakke032", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_ingen_tv", OracleDbType.Decimal, ParameterDirection.Input));
			// i_vur_dato and i_k_grund alternate as Varchar2 and Decimal pairs with the suffixes
			// none, _1 and _2. The date of each pair therefore goes in as text right before its
			// Decimal partner.
			oracleCommand.Parameters.Add(new OracleParameter("i_vur_dato", OracleDbType.Varchar2, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_k_grund", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_vur_dato_1", OracleDbType.Varchar2, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_k_grund_1", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_vur_dato_2", OracleDbType.Varchar2, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_k_grund_2", OracleDbType.Decimal, ParameterDirection.Input));
			// i_areal_mat and i_areal_vej are Decimal and sit between the vur_dato and k_grund
			// pairs and the k_ejd_vaerdi inputs.
			oracleCommand.Parameters.Add(new OracleParameter("i_areal_mat", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_areal_vej", OracleDbType.Decimal, ParameterDirection.Input));
			// The three i_k_ejd_vaerdi inputs, with suffixes none, _1 and _2, are all Decimal and
			// are not paired with date inputs the way the k_grund values are. They are the last
			// arguments, so new trailing procedure arguments would be added after them.
			oracleCommand.Parameters.Add(new OracleParameter("i_k_ejd_vaerdi", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_k_ejd_vaerdi_1", OracleDbType.Decimal, ParameterDirection.Input));
			oracleCommand.Parameters.Add(new OracleParameter("i_k_ejd_vaerdi_2", OracleDbType.Decimal, ParameterDirection.Input));
			// Nothing is executed here. The command is returned with its connection, procedure
			// name and full positional parameter list in place, and only i_afd_nr holds a value.
			// The cursor and the two output parameters have meaningful values only after the
			// receiving code executes the command.
			return oracleCommand;
		}
		#endregion

        #endregion
}
}
