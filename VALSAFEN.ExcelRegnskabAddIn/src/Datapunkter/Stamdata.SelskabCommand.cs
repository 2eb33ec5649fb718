/*
 * Builds the Oracle stored-procedure call for gls_eco.getStamdata and attaches it to a connection
 * supplied by the caller, but does not run it. The command carries 210 parameters in one fixed
 * order: a ref cursor slot first, then two output text slots, then a long run of input slots. Only
 * two inputs get values here, the system number and the year, taken from the instance fields
 * _strSystemNummer and _strYear. Those fields must therefore be filled before this method is
 * called. Executing the command, reading the cursor and the two outputs, and disposing of the
 * command are left to whoever receives it.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    public partial class Stamdata : IDatapunkt
    {
        /// <summary>
        /// Creates the command for calling the gls_eco.getStamdata Oracle database procedure.
        /// </summary>
        private OracleCommand GetStamdataCommand(OracleConnection oracleConnection)
        {
            // A new command is created on every call, so no parameter values carry over between
            // calls. Each returned object is independent and belongs to the caller, who should
            // dispose of it once it has been executed and its results read.
            OracleCommand cmd = new OracleCommand();
            // The connection is only attached here, not opened or checked. It must be open when
            // the caller executes the command, and the call then runs in whatever session that
            // connection holds.
            cmd.Connection = oracleConnection;
            cmd.CommandText = "gls_eco.getStamdata"; // set the name of the procedure
            // With StoredProcedure, ODP.NET builds the call from CommandText plus the parameter
            // collection. CommandText must therefore hold only the package-qualified procedure
            // name, with no argument list or call syntax around it.
            cmd.CommandType = CommandType.StoredProcedure; // set the type of operation
            // BindByName is never set in this method, and ODP.NET then binds parameters by
            // position. The order of every Add that follows must match the order of the
            // procedure's formal arguments exactly. The names given to Add only serve lookups
            // within the collection, such as the two value assignments below. Inserting, removing
            // or reordering a single Add shifts every later value into the wrong argument. After
            // execution, the cursor is read from this parameter's Value, which ODP.NET presents as
            // an OracleRefCursor.
            cmd.Parameters.Add("getStamdata_cur", OracleDbType.RefCursor).Direction = ParameterDirection.InputOutput; // doesn't really matter if set to InputOutput, so the ref cursor is returned.
            // o_status and o_text are filled by the procedure during execution and can be read
            // from their Value afterwards. Nothing in this method inspects them, so any check on
            // the returned status has to be done by the code that executes the command.
            cmd.Parameters.Add("o_status", OracleDbType.Varchar2).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("o_text", OracleDbType.Varchar2).Direction = ParameterDirection.Output;
            // Every slot from here to the end is an input. Only the next two lines assign a Value.
            // Every other input, this one included, is left without a Value by this method, so a
            // caller that needs one of them filled must set it on the returned command before
            // executing it.
            cmd.Parameters.Add("i_afd_nr", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            // The value is set through the collection's name indexer right after Add. This works
            // because looking a parameter up by name in the collection does not depend on
            // BindByName. The field's current string is captured at this moment. For example, if
            // _strSystemNummer holds "123" when this runs, this slot keeps "123" even if the field
            // is reassigned before the command is executed.
            cmd.Parameters.Add("i_afd_nr_selsk", OracleDbType.Varchar2).Direction = ParameterDirection.Input; cmd.Parameters["i_afd_nr_selsk"].Value = _strSystemNummer;
            // The year is bound as Varchar2, like the system number, so it travels as text exactly
            // as held in _strYear. There is no parsing, trimming or range check here; whatever the
            // field contains when this line runs is handed to the parameter as it is.
            cmd.Parameters.Add("i_year", OracleDbType.Varchar2).Direction = ParameterDirection.Input; cmd.Parameters["i_year"].Value = _strYear;
            // The _ff-suffixed group, from i_afd_navn_ff to i_cvr_ff, is all Varchar2. The
            // declared OracleDbType matters for every slot, because ODP.NET converts any value
            // later assigned to a parameter into that type before sending it.
            cmd.Parameters.Add("i_afd_navn_ff", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adr_ff", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_postnr_ff", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_by_ff", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_tlf_ff", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_fax_ff", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_e_mail_ff", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_cvr_ff", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            // i_blf_nr_selsk is the first Decimal slot in the list. A value assigned to a Decimal
            // slot must be numeric or convertible to a number, whereas the Varchar2 slots around
            // it take text. The mix of the two types continues through this company and department
            // block.
            cmd.Parameters.Add("i_blf_nr_selsk", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_afd_navn_selsk", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_cvr_nr_selsk", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_blf_nr_afd", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_afd_navn", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adr", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_postnr", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_bynavn", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_matrikel", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_matrikel_txt", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_bbr_nr", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_tlf", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_fax", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_e_mail", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_cvr_nr", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            // i_start_dag and i_slut_dag are declared Varchar2 like most of their neighbours. Any
            // value given to them therefore reaches the procedure as text, and its format is
            // decided entirely by whoever assigns it.
            cmd.Parameters.Add("i_start_dag", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_slut_dag", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_kommunenr", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_navn_k", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adr_k", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_postnr_k", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_by_k", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_tlf_k", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_fax_k", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_e_mail_k", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ibrugtagning", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_lbf_stotte_dt", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_lbf_stotte", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_lejl", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_brutto_areal", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // From i_byggeart through i_biogas, every slot is Varchar2. This is a long run where a
            // single missing or extra Add would go unnoticed by type, since every neighbour has
            // the same type. Keep this block aligned one-to-one with the procedure signature when
            // editing it.
            cmd.Parameters.Add("i_byggeart", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_beboerhus", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_selskabslokaler", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_vaskeri", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_vaskemaskiner", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_vandinstal", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_regnvand_nedsiv", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_regnvand_genanv", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_rodzoneanlaeg", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_biovaerk", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_sort_affald_inde", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_sort_affald_ude", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_vand_indiv", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_vand_kollektivt", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("IN", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_varme_kollektivt", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_el_indiv", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_el_kollektivt", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_fjernvarme", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_centralvarme_olie", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_centralvarme_gas", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ovne", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_elpaneler", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_solvarme", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_varmepumpe", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_biogas", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            // From i_m2_almen onward, the slots are Decimal and come in prefix blocks. The i_m2_
            // and i_ant_ blocks share the same ten suffixes in the same order, from almen through
            // kaelder. Comparing the two blocks side by side is a quick way to spot a dropped or
            // reordered slot.
            cmd.Parameters.Add("i_m2_almen", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_ungdom", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_gamle", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_pleje", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_hybler", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_erhverv", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_inst", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_faelles", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_garager", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_kaelder", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_almen", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_ungdom", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_gamle", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_pleje", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_hybler", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_erhverv", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_inst", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_faelles", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_garager", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_kaelder", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // The i_enh_ block does not follow the ten-suffix pattern. It has no pleje or hybler
            // slot, and after erhverv it is interrupted by three _p slots, one each for the i_m2_,
            // i_ant_ and i_enh_ prefixes. It then resumes with i_enh_inst.
            cmd.Parameters.Add("i_enh_almen", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_enh_ungdom", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_enh_gamle", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_enh_erhverv", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // These three _p slots sit inside the i_enh_ block, not next to the prefix blocks they
            // share a name with. Because binding is positional, this mixed order is part of the
            // contract with the procedure and must not be regrouped for readability.
            cmd.Parameters.Add("i_m2_almen_p", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_almen_p", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_enh_almen_p", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_enh_inst", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_enh_faelles", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_enh_garager", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_enh_kaelder", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // The _r-numbered slots run r1 to r8 for almen, r1 to r2 for ungdom, and r1 to r5 for
            // gamle, first under the i_m2_ prefix. The same fifteen-slot pattern then repeats
            // under i_ant_, so the two runs should stay the same length and order.
            cmd.Parameters.Add("i_m2_almen_r1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_almen_r2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_almen_r3", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_almen_r4", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_almen_r5", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_almen_r6", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_almen_r7", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_almen_r8", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_ungdom_r1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_ungdom_r2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_gamle_r1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_gamle_r2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_gamle_r3", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_gamle_r4", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_m2_gamle_r5", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_almen_r1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_almen_r2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_almen_r3", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_almen_r4", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_almen_r5", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_almen_r6", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_almen_r7", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_almen_r8", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_ungdom_r1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_ungdom_r2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_gamle_r1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_gamle_r2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_gamle_r3", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_gamle_r4", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ant_gamle_r5", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // Three i_leje_ Decimal slots follow, in the almen, ungdom, gamle order that the later
            // groups in this list also use.
            cmd.Parameters.Add("i_leje_almen", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_leje_ungdom", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_leje_gamle", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // Each i_forh_ group is four slots in a fixed sequence. The first, dato, is Varchar2,
            // and pr_m2, pr_m2_pct and ialt are Decimal. The group repeats for almen, ungdom and
            // gamle, making twelve slots. A value of the wrong kind placed in the Varchar2 dato
            // slot is not caught here.
            cmd.Parameters.Add("i_forh_dato_almen", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_forh_pr_m2_almen", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_forh_pr_m2_pct_almen", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_forh_ialt_almen", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_forh_dato_ungdom", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_forh_pr_m2_ungdom", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_forh_pr_m2_pct_ungdom", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_forh_ialt_ungdom", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_forh_dato_gamle", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_forh_pr_m2_gamle", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_forh_pr_m2_pct_gamle", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_forh_ialt_gamle", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // The i_ny_forh_ groups repeat exactly the twelve-slot pattern of the i_forh_ groups
            // above: the same suffix order and the same Varchar2/Decimal alternation, for almen,
            // ungdom and gamle. Editing one set without the other can leave the two patterns out
            // of step with the signature.
            cmd.Parameters.Add("i_ny_forh_dato_almen", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ny_forh_pr_m2_almen", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ny_forh_pr_m2_pct_almen", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ny_forh_ialt_almen", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ny_forh_dato_ungdom", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ny_forh_pr_m2_ungdom", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ny_forh_pr_m2_pct_ungdom", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ny_forh_ialt_ungdom", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ny_forh_dato_gamle", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ny_forh_pr_m2_gamle", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ny_forh_pr_m2_pct_gamle", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ny_forh_ialt_gamle", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // All i_adm_ slots are Decimal. The numbered families inside them run in ascending
            // order: varme 1 to 4, vand 1 to 4, and akb 1 to 16. A new member of a numbered family
            // goes at the position the procedure expects, not simply at the end of the list.
            cmd.Parameters.Add("i_adm_grund_1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_grund_2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_fuld", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_plus", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_basis", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_antenne", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_telefon", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_varme_1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_varme_2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_varme_3", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_varme_4", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_vand_1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_vand_2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_vand_3", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_vand_4", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_el", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_studie", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_ejerf", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_akb_1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_akb_2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_akb_3", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_akb_4", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_akb_5", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_akb_6", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_akb_7", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_akb_8", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_akb_9", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_akb_10", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_akb_11", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_akb_12", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_akb_13", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_akb_14", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_akb_15", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_adm_akb_16", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // Seven Decimal slots follow. Three of them come in 031/032 pairs (fuldpakke,
            // grundpakke, mellempakke), and i_ingen_tv closes the group. Each pair is adjacent,
            // with 031 before 032.
            cmd.Parameters.Add("i_fuldpakke031", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_fuldpakke032", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_grundpakke031", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_grundpakke032", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_mellempakke031", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_mellempakke032", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_ingen_tv", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // The i_vur_dato and i_k_grund slots alternate between Varchar2 and Decimal, as the
            // plain pair followed by the _1 and _2 pairs. Their alternation is positional like
            // everything else, so the dato and grund members of a pair must not be split apart.
            cmd.Parameters.Add("i_vur_dato", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_k_grund", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_vur_dato_1", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_k_grund_1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_vur_dato_2", OracleDbType.Varchar2).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_k_grund_2", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            // The final six Decimal slots, ending with i_k_ejd_vaerdi_2, close the argument list.
            // An argument added to the procedure later must be added here at the position matching
            // its place in the signature. It goes at the end only if it is also last in the
            // signature.
            cmd.Parameters.Add("i_areal_mat", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_areal_vej", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_k_ejd_vaerdi", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_k_ejd_vaerdi_1", OracleDbType.Decimal).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("i_k_ejd_vaerdi_2", OracleDbType.Decimal).Direction = ParameterDirection.Input;

            // When this returns, nothing has been sent to the database. The command holds all 210
            // parameters, and only the system-number and year inputs have values. The caller must
            // execute it on an open connection, read the ref cursor and the o_status and o_text
            // outputs, and then dispose of it.
            return cmd;
        }
    }
}
