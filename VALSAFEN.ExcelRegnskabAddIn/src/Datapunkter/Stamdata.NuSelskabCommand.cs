/*
 * Builds a stored-procedure call on a given Oracle connection and returns it without opening the
 * connection or executing anything. The command carries 210 parameters in a fixed order. First
 * come a ref cursor and two Varchar2 outputs for the procedure's results, then 207 inputs. The
 * method gives a value to one input only, taken from the instance field _strSystemNummer when the
 * command is built. Every other input has no Value assigned here, so what is sent for it depends
 * on what the caller sets before executing. Because BindByName is left at its ODP.NET default of
 * false, the procedure receives these parameters by position.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    public partial class Stamdata : IDatapunkt
    {
        /// <summary>
        /// Returns a new, unexecuted OracleCommand on the passed connection. It is rebuilt from
        /// scratch on each call, so two calls give two independent commands and parameter
        /// collections. The only instance state it reads is _strSystemNummer, and it reads it once,
        /// while building. A later change to that field does not reach a command that already
        /// exists; the caller has to build a new command or set the parameter Value itself. Nothing
        /// here checks whether oracleConnection is null or open, so any such problem appears only
        /// when the caller executes the command.
        /// </summary>
        private OracleCommand GetStamdataNuSelskabCommand(OracleConnection oracleConnection)
        {
            // The command is created here and handed back to the caller, who then owns it.
            // OracleCommand is IDisposable, and this method never disposes it, so disposing it
            // after execution is left to whoever calls this method. The caller can use it in a
            // using block once it has been executed and its outputs read.
            var oracleCommand = new OracleCommand();
            // This only attaches the connection; it does not open it. The connection must be open
            // by the time the caller executes the command, because the method neither checks nor
            // changes its state. The caller can build the command before or after opening the
            // connection.
            oracleCommand.Connection = oracleConnection;
            // The dotted name goes to Oracle as written and is resolved on the server when the
            // command runs. A change to the procedure's name or owner has to be made in this
            // string, and a wrong name surfaces only as an execution error, not while the command
            // is built.
            oracleCommand.CommandText = "gls_eco.getStamdataNu";
            // With CommandType.StoredProcedure, ODP.NET builds the call from CommandText and the
            // Parameters collection, so no argument list is written in SQL here. Since BindByName
            // is not set, the call's argument positions follow the order of the Add calls below.
            // The order of those calls is therefore part of the contract with the procedure.
            oracleCommand.CommandType = CommandType.StoredProcedure;
            // The ref cursor is added first, so it binds at position 0 and has to match the
            // procedure's first formal parameter. It is InputOutput with no input value set. After
            // execution its Value holds an OracleRefCursor, from which the caller can get a data
            // reader over the rows the procedure opened.
            oracleCommand.Parameters.Add(new OracleParameter("getStamdataNu_cur", OracleDbType.RefCursor) { Direction = ParameterDirection.InputOutput });
            // This is the second parameter (index 1) and only receives data. The caller reads its
            // Value after execution, for example through
            // oracleCommand.Parameters["o_status"].Value. A lookup by name on the collection works
            // whether or not binding is by name.
            oracleCommand.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2) { Direction = ParameterDirection.Output });
            // The third parameter (index 2), read the same way as o_status after execution.
            // Together with o_status it is how the procedure reports back alongside the cursor, so
            // a caller that ignores both sees only the cursor's rows.
            oracleCommand.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2) { Direction = ParameterDirection.Output });
            // This is the first input and sits at index 3. It has no Value here, so the command as
            // returned sends nothing chosen by this method for it. A caller that needs it filled
            // sets Parameters["i_afd_nr"].Value before executing.
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            // This is the only parameter in the whole command that gets a Value while it is built.
            // It sits at index 4, and its value is copied from _strSystemNummer at this moment. If
            // the field is null at that time, the parameter's Value is null, and this method does
            // not check for that.
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_nr_selsk", OracleDbType.Varchar2) { Direction = ParameterDirection.Input, Value = _strSystemNummer });
            // It sits at index 5 and is typed Varchar2, so a caller filling it passes the value in
            // string form. This method does no conversion or validation of its own for it.
            oracleCommand.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            // This starts a run of eight Varchar2 inputs with the _ff suffix, at indexes 6 through
            // 13. Moving one within the run silently swaps which values the procedure receives,
            // because position, not name, decides the binding.
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_navn_ff", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adr_ff", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_postnr_ff", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_by_ff", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_tlf_ff", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_fax_ff", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_e_mail_ff", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_cvr_ff", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            // This is the first Decimal input, at index 14, counted as 16 Add calls before it
            // minus 2, since indexes start at 0. From here on, string and Decimal types are
            // interleaved. A caller must give each parameter a value its declared OracleDbType can
            // take, or execution can fail on conversion.
            oracleCommand.Parameters.Add(new OracleParameter("i_blf_nr_selsk", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            // These Varchar2 inputs follow the Decimal at index 14. The same base names reappear
            // later, such as _afd_navn, _adr and _cvr_nr in plain or _k variants. Each one is a
            // separate positional slot, even when the names look alike.
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_navn_selsk", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_cvr_nr_selsk", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_blf_nr_afd", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_navn", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adr", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_postnr", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_bynavn", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_matrikel", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_matrikel_txt", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_bbr_nr", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_tlf", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_fax", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_e_mail", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_cvr_nr", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            // This pair is typed Varchar2, not as a date type, so whatever the caller assigns is
            // sent as text. Any formatting of the value is the caller's responsibility, because
            // nothing here converts it.
            oracleCommand.Parameters.Add(new OracleParameter("i_start_dag", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_slut_dag", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_kommunenr", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_navn_k", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adr_k", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_postnr_k", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_by_k", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_tlf_k", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_fax_k", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_e_mail_k", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            // These inputs are Varchar2, and the one after them is Decimal. The type of each Add
            // must match what the caller will assign, so a slot cannot simply be copied from its
            // neighbour when one is added.
            oracleCommand.Parameters.Add(new OracleParameter("i_ibrugtagning", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_lbf_stotte_dt", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_lbf_stotte", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            // These two Decimal inputs sit between Varchar2 runs. Their type is set per parameter,
            // not per region, so a reordering that kept names but swapped the Add lines would also
            // move the type each position expects.
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_lejl", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_brutto_areal", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            // This long run of Varchar2 inputs continues up to the first _m2_ parameter. None of
            // them has a Value here. They keep their positions only as long as no line above is
            // added or removed, since every later index shifts by one for each such change.
            oracleCommand.Parameters.Add(new OracleParameter("i_byggeart", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_beboerhus", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_selskabslokaler", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_vaskeri", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_vaskemaskiner", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_vandinstal", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_regnvand_nedsiv", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_regnvand_genanv", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_rodzoneanlaeg", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_biovaerk", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_sort_affald_inde", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_sort_affald_ude", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_vand_indiv", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_vand_kollektivt", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("IN", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_varme_kollektivt", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_el_indiv", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_el_kollektivt", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_fjernvarme", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_centralvarme_olie", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_centralvarme_gas", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ovne", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_elpaneler", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_solvarme", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_varmepumpe", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_biogas", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            // This opens an unbroken block of 64 Decimal inputs that runs up to the _leje_
            // parameters. The block is ordered as _m2_, _ant_ and _enh_ families with some
            // interleaving, and the order inside it has to be kept exactly as the procedure
            // declares it.
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_almen", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_ungdom", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_gamle", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_pleje", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_hybler", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_erhverv", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_inst", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_faelles", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_garager", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_kaelder", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            // The _ant_ family repeats the ten suffixes of the _m2_ family in the same order, from
            // almen to kaelder. The next family, _enh_, does not list all of them in one stretch:
            // it stops after erhverv and resumes after the _p entries.
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_almen", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_ungdom", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_gamle", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_pleje", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_hybler", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_erhverv", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_inst", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_faelles", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_garager", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_kaelder", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_enh_almen", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_enh_ungdom", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_enh_gamle", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_enh_erhverv", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            // The three _p parameters sit between the two halves of the _enh_ family rather than
            // at the end of it. Grouping them with their families would shift their positions and
            // those of every parameter after them.
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_almen_p", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_almen_p", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_enh_almen_p", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_enh_inst", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_enh_faelles", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_enh_garager", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_enh_kaelder", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            // The _r1 to _r8 slots, then _r1 to _r2 and _r1 to _r5, are distinct Decimal
            // positions, not an array. A caller fills each by its own name, and a slot with no
            // value is still bound at its position.
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_almen_r1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_almen_r2", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_almen_r3", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_almen_r4", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_almen_r5", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_almen_r6", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_almen_r7", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_almen_r8", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_ungdom_r1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_ungdom_r2", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_gamle_r1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_gamle_r2", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_gamle_r3", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_gamle_r4", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_m2_gamle_r5", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            // The _ant_ numbered slots mirror the _m2_ numbered ones just above: eight almen, two
            // ungdom and five gamle, in the same order. Keeping the two lists parallel matters
            // only as far as the procedure's own parameter list requires it.
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_almen_r1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_almen_r2", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_almen_r3", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_almen_r4", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_almen_r5", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_almen_r6", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_almen_r7", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_almen_r8", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_ungdom_r1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_ungdom_r2", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_gamle_r1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_gamle_r2", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_gamle_r3", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_gamle_r4", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ant_gamle_r5", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            // These three Decimal inputs close the 64-parameter Decimal block. The next parameter
            // switches back to Varchar2.
            oracleCommand.Parameters.Add(new OracleParameter("i_leje_almen", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_leje_ungdom", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_leje_gamle", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            // This begins six groups of four, each made of one Varchar2 input followed by three
            // Decimal inputs. There are three groups for almen, ungdom and gamle, then the same
            // three again with the ny_ prefix, 24 parameters in all. The type pattern within each
            // group has to be kept when editing.
            oracleCommand.Parameters.Add(new OracleParameter("i_forh_dato_almen", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_forh_pr_m2_almen", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_forh_pr_m2_pct_almen", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_forh_ialt_almen", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_forh_dato_ungdom", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_forh_pr_m2_ungdom", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_forh_pr_m2_pct_ungdom", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_forh_ialt_ungdom", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_forh_dato_gamle", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_forh_pr_m2_gamle", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_forh_pr_m2_pct_gamle", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_forh_ialt_gamle", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            // The ny_ groups repeat the four-field layout and the almen, ungdom and gamle order of
            // the three groups above. Their positions come immediately after the last of those
            // groups.
            oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_dato_almen", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_pr_m2_almen", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_pr_m2_pct_almen", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_ialt_almen", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_dato_ungdom", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_pr_m2_ungdom", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_pr_m2_pct_ungdom", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_ialt_ungdom", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_dato_gamle", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_pr_m2_gamle", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_pr_m2_pct_gamle", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ny_forh_ialt_gamle", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            // This starts a run of 34 Decimal inputs with the _adm_ prefix, reaching up to
            // _adm_akb_16. Numbered variants such as _varme_1 to _varme_4 are separate slots, each
            // with its own fixed position.
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_grund_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_grund_2", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_fuld", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_plus", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_basis", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_antenne", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_telefon", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_varme_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_varme_2", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_varme_3", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_varme_4", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_vand_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_vand_2", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_vand_3", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_vand_4", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_el", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_studie", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_ejerf", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            // The sixteen _akb_ slots, numbered 1 to 16, are added in ascending order. Position
            // follows that order, so inserting a new number in the middle would move every slot
            // after it.
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_2", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_3", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_4", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_5", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_6", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_7", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_8", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_9", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_10", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_11", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_12", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_13", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_14", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_15", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_adm_akb_16", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            // These seven Decimal inputs follow the _adm_ run directly. Their names are kept
            // exactly as written, because a caller that sets values looks them up by these
            // strings.
            oracleCommand.Parameters.Add(new OracleParameter("i_fuldpakke031", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_fuldpakke032", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_grundpakke031", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_grundpakke032", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_mellempakke031", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_mellempakke032", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ingen_tv", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            // This is a run of three pairs, each a Varchar2 input followed by a Decimal input: the
            // unsuffixed pair first, then _1 and _2. The alternation of types is part of the
            // positional layout.
            oracleCommand.Parameters.Add(new OracleParameter("i_vur_dato", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_k_grund", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_vur_dato_1", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_k_grund_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_vur_dato_2", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_k_grund_2", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            // Two Decimal inputs follow the three pairs, just before the last three parameters.
            oracleCommand.Parameters.Add(new OracleParameter("i_areal_mat", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_areal_vej", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            // These three Decimal inputs are the last parameters, ending at index 209, so
            // Parameters.Count is 210 when the method returns. A new parameter added after them
            // shifts no existing position. A parameter inserted anywhere above changes the index
            // of every one that follows.
            oracleCommand.Parameters.Add(new OracleParameter("i_k_ejd_vaerdi", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_k_ejd_vaerdi_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_k_ejd_vaerdi_2", OracleDbType.Decimal) { Direction = ParameterDirection.Input });

            // The command goes back with the connection attached but not opened, the parameters
            // bound in order, and only i_afd_nr_selsk holding a value. Assigning any further
            // inputs, executing the command and reading the ref cursor, o_status and o_text are
            // all left to the caller.
            return oracleCommand;
        }
    }
}
