/*
 * Builds an ODP.NET OracleCommand for the stored procedure gls_eco.getStamdata and hands it back
 * unexecuted to other Stamdata members. The command declares a ref cursor in/out parameter, two
 * Varchar2 outputs and a long run of inputs. Of those inputs, only i_afd_nr and i_year get values
 * here, taken from the instance fields _strSystemNummer and _strYear. The command keeps ODP.NET's
 * default positional binding, so the order in which parameters are added is what ties each one to
 * a procedure argument. The caller supplies the connection, runs the command, reads the cursor and
 * outputs, and disposes of it.
 */
using Microsoft.Office.Interop.Excel;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using excel = Microsoft.Office.Interop.Excel;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    public partial class Stamdata : IDatapunkt
    {
        /// <summary>
        /// Private, so only code inside Stamdata, across its partial files, can call it. The
        /// oracleConnection argument is attached as given and is neither null-checked nor opened
        /// here, so any problem with it surfaces no earlier than execution. Each call builds a
        /// fresh command with 210 parameters, so repeated calls share no parameter objects.
        /// </summary>
        private OracleCommand GetStamdataNotSelskabCommand(OracleConnection oracleConnection)
        {
            // Not wrapped in a using block, because ownership passes to the caller with the return
            // value. The caller must dispose of it once the cursor and outputs have been read.
            OracleCommand command = new OracleCommand();
            command.Connection = oracleConnection;
            // With CommandType.StoredProcedure, CommandText holds only the schema-qualified
            // procedure name. ODP.NET builds the call from that name and the Parameters
            // collection, so no argument list or placeholders belong in this string.
            command.CommandText = "gls_eco.getStamdata";
            command.CommandType = System.Data.CommandType.StoredProcedure;
            // BindByName is left at ODP.NET's default of false, so parameters bind by position,
            // not by name. This cursor is argument 1, o_status 2, o_text 3, i_afd_nr 4,
            // i_afd_nr_selsk 5 and i_year 6. Inserting, removing or reordering any Add call moves
            // every later parameter onto the wrong argument. After execution the cursor
            // parameter's Value holds the result set.
            command.Parameters.Add("getStamdata_cur", OracleDbType.RefCursor).Direction = ParameterDirection.InputOutput;
            // o_status and o_text are pure outputs. Their values are read from these parameter
            // objects after execution, separately from the rows in the cursor.
            command.Parameters.Add("o_status", OracleDbType.Varchar2).Direction = ParameterDirection.Output;
            command.Parameters.Add("o_text", OracleDbType.Varchar2).Direction = ParameterDirection.Output;
            // Direction is set on the object Add returns, and the value is assigned on the next
            // line by looking the parameter up by name. That lookup depends on the name even
            // though binding is positional, so renaming the parameter means renaming the indexer
            // string as well.
            command.Parameters.Add("i_afd_nr", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters["i_afd_nr"].Value = _strSystemNummer;
            // Gets no Value here but still occupies position 5, between i_afd_nr and i_year.
            // Dropping it would shift i_year onto argument 5 and every later input down by one.
            command.Parameters.Add("i_afd_nr_selsk", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            // i_year is declared Varchar2, so _strYear goes to the procedure as text in whatever
            // form the field holds. No numeric conversion happens in this method.
            command.Parameters.Add("i_year", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters["i_year"].Value = _strYear;
            // Eight Varchar2 inputs with the _ff suffix fill positions 7 to 14, and none gets a
            // value here. Several of these stems (adr, postnr, by, tlf, fax, e_mail) reappear
            // below without a suffix and again with _k. Each family must keep its own slot order.
            command.Parameters.Add("i_afd_navn_ff", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adr_ff", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_postnr_ff", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_by_ff", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_tlf_ff", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_fax_ff", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_e_mail_ff", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_cvr_ff", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            // i_blf_nr_selsk (position 15) and i_blf_nr_afd (position 18) are Decimal while their
            // neighbours are Varchar2. A value later placed in either must therefore be numeric or
            // convertible to an Oracle NUMBER, unlike the text slots around them.
            command.Parameters.Add("i_blf_nr_selsk", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_afd_navn_selsk", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_cvr_nr_selsk", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_blf_nr_afd", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_afd_navn", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            // Unsuffixed Varchar2 inputs fill positions 20 to 29, ending with i_cvr_nr. This run
            // includes i_matrikel, i_matrikel_txt and i_bbr_nr between the address and contact
            // fields.
            command.Parameters.Add("i_adr", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_postnr", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_bynavn", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_matrikel", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_matrikel_txt", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_bbr_nr", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_tlf", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_fax", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_e_mail", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_cvr_nr", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            // i_start_dag and i_slut_dag (positions 30 and 31) and i_kommunenr (32) are Varchar2.
            // Any day value is passed as text in whatever format it is supplied, and this method
            // converts nothing.
            command.Parameters.Add("i_start_dag", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_slut_dag", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_kommunenr", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            // The _k family fills positions 33 to 39. It mirrors part of the _ff block but has no
            // cvr entry and uses i_navn_k where _ff has i_afd_navn_ff.
            command.Parameters.Add("i_navn_k", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adr_k", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_postnr_k", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_by_k", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_tlf_k", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_fax_k", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_e_mail_k", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            // Three more Varchar2 inputs follow at positions 40 to 42. i_lbf_stotte_dt is text
            // like the other day-related slots.
            command.Parameters.Add("i_ibrugtagning", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_lbf_stotte_dt", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_lbf_stotte", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            // i_ant_lejl and i_brutto_areal, at positions 43 and 44, are the only Decimal inputs
            // between the _k block and the i_m2_ family.
            command.Parameters.Add("i_ant_lejl", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_brutto_areal", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // Every input from i_byggeart to i_biogas, positions 45 to 70, is Varchar2. Each value
            // is therefore sent as text, and how it is read is up to the procedure.
            command.Parameters.Add("i_byggeart", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_beboerhus", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_selskabslokaler", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_vaskeri", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_vaskemaskiner", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_vandinstal", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_regnvand_nedsiv", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_regnvand_genanv", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_rodzoneanlaeg", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_biovaerk", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_sort_affald_inde", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_sort_affald_ude", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_vand_indiv", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_vand_kollektivt", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("IN", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_varme_kollektivt", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_el_indiv", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_el_kollektivt", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_fjernvarme", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_centralvarme_olie", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_centralvarme_gas", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ovne", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_elpaneler", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_solvarme", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_varmepumpe", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_biogas", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            // Ten Decimal i_m2_ inputs fill positions 71 to 80, in the suffix order almen, ungdom,
            // gamle, pleje, hybler, erhverv, inst, faelles, garager, kaelder. The i_ant_ block
            // that follows, at positions 81 to 90, repeats exactly this order.
            command.Parameters.Add("i_m2_almen", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_ungdom", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_gamle", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_pleje", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_hybler", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_erhverv", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_inst", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_faelles", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_garager", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_kaelder", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_almen", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_ungdom", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_gamle", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_pleje", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_hybler", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_erhverv", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_inst", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_faelles", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_garager", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_kaelder", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // The i_enh_ block, positions 91 to 101, breaks that pattern. It has no pleje or
            // hybler, and after erhverv the three almen_p inputs interrupt it before inst resumes.
            // Moving the almen_p triple after kaelder, for instance, would bind i_enh_inst to
            // argument 95 instead of 98.
            command.Parameters.Add("i_enh_almen", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_enh_ungdom", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_enh_gamle", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_enh_erhverv", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // The almen_p triple runs i_m2_, i_ant_, i_enh_ at positions 95 to 97. It must stay
            // between i_enh_erhverv and i_enh_inst.
            command.Parameters.Add("i_m2_almen_p", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_almen_p", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_enh_almen_p", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_enh_inst", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_enh_faelles", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_enh_garager", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_enh_kaelder", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // Numbered sub-breakdowns, all Decimal: eight i_m2_almen_r, two i_m2_ungdom_r and five
            // i_m2_gamle_r entries fill positions 102 to 116. The i_ant_ block at 117 to 131
            // mirrors them with the same counts and order.
            command.Parameters.Add("i_m2_almen_r1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_almen_r2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_almen_r3", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_almen_r4", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_almen_r5", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_almen_r6", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_almen_r7", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_almen_r8", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_ungdom_r1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_ungdom_r2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_gamle_r1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_gamle_r2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_gamle_r3", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_gamle_r4", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_m2_gamle_r5", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_almen_r1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_almen_r2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_almen_r3", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_almen_r4", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_almen_r5", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_almen_r6", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_almen_r7", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_almen_r8", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_ungdom_r1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_ungdom_r2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_gamle_r1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_gamle_r2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_gamle_r3", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_gamle_r4", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ant_gamle_r5", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // Three Decimal i_leje_ inputs fill positions 132 to 134, for almen, ungdom and gamle
            // in that order. The next two blocks cycle through the same three suffixes.
            command.Parameters.Add("i_leje_almen", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_leje_ungdom", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_leje_gamle", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // The i_forh_ block, positions 135 to 146, repeats a four-slot pattern for each
            // suffix: _dato_ as Varchar2, then _pr_m2_, _pr_m2_pct_ and _ialt_ as Decimal. The
            // _dato_ entries are its only text slots, so a date placed there is sent as a string,
            // not as an Oracle DATE.
            command.Parameters.Add("i_forh_dato_almen", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_forh_pr_m2_almen", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_forh_pr_m2_pct_almen", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_forh_ialt_almen", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_forh_dato_ungdom", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_forh_pr_m2_ungdom", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_forh_pr_m2_pct_ungdom", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_forh_ialt_ungdom", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_forh_dato_gamle", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_forh_pr_m2_gamle", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_forh_pr_m2_pct_gamle", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_forh_ialt_gamle", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // The i_ny_forh_ block, positions 147 to 158, uses the same four-by-three layout and
            // types as the i_forh_ block, with ny_ added to every name.
            command.Parameters.Add("i_ny_forh_dato_almen", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ny_forh_pr_m2_almen", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ny_forh_pr_m2_pct_almen", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ny_forh_ialt_almen", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ny_forh_dato_ungdom", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ny_forh_pr_m2_ungdom", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ny_forh_pr_m2_pct_ungdom", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ny_forh_ialt_ungdom", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ny_forh_dato_gamle", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ny_forh_pr_m2_gamle", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ny_forh_pr_m2_pct_gamle", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ny_forh_ialt_gamle", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // All 34 i_adm_ inputs, positions 159 to 192, are Decimal. In order they are two
            // grund, then fuld, plus, basis, antenne and telefon, four varme, four vand, then el,
            // studie and ejerf, and finally sixteen numbered akb entries.
            command.Parameters.Add("i_adm_grund_1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_grund_2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_fuld", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_plus", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_basis", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_antenne", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_telefon", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_varme_1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_varme_2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_varme_3", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_varme_4", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_vand_1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_vand_2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_vand_3", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_vand_4", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_el", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_studie", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_ejerf", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // The akb entries run 1 to 16 at positions 177 to 192, so i_adm_akb_n sits at position
            // 176 + n. For example, i_adm_akb_10 is argument 186.
            command.Parameters.Add("i_adm_akb_1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_akb_2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_akb_3", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_akb_4", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_akb_5", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_akb_6", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_akb_7", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_akb_8", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_akb_9", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_akb_10", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_akb_11", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_akb_12", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_akb_13", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_akb_14", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_akb_15", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_adm_akb_16", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // Seven more Decimal inputs fill positions 193 to 199: three pairs ending in 031 and
            // 032, then i_ingen_tv.
            command.Parameters.Add("i_fuldpakke031", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_fuldpakke032", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_grundpakke031", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_grundpakke032", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_mellempakke031", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_mellempakke032", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_ingen_tv", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // Three i_vur_dato/i_k_grund pairs fill positions 200 to 205, unsuffixed first, then
            // _1, then _2. In each pair a Varchar2 slot comes directly before its Decimal partner,
            // and swapping them would send text to a numeric argument.
            command.Parameters.Add("i_vur_dato", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_k_grund", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_vur_dato_1", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_k_grund_1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_vur_dato_2", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_k_grund_2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // i_areal_mat and i_areal_vej, at positions 206 and 207, are Decimal.
            command.Parameters.Add("i_areal_mat", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_areal_vej", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // The three i_k_ejd_vaerdi inputs, positions 208 to 210, end the list. Under
            // positional binding, 210 is the argument count the procedure must accept, and a new
            // parameter appended here would become argument 211.
            command.Parameters.Add("i_k_ejd_vaerdi", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_k_ejd_vaerdi_1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            command.Parameters.Add("i_k_ejd_vaerdi_2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // Nothing has reached the database yet. Any error from a parameter mismatch, the
            // connection or the procedure itself first appears when the caller executes the
            // returned command.
            return command;
        }
    }
}
