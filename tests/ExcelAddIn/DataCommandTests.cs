/*
 * Tests that each gls_eco data command fills its sheet from rows put into MariaDB. Every test
 * first empties the tables its procedure reads and inserts only the rows the assertions need, so
 * its results depend on nothing else. It then opens an AddInSession and either writes a command
 * line with Commands and presses the run button, or presses a dedicated ribbon button. Sheet
 * contents and named ranges are read back afterwards. Each command line is a name followed by
 * caret-separated key=value parameters, and it may also be a formula that builds that text.
 */
using System;
using System.Linq;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Tests.ExcelAddIn
{
    /// <summary>
    /// The data commands: each reads its gls_eco procedure through the Oracle stand-in from MariaDB,
    /// with rows the test puts in, and fills its data sheet.
    /// </summary>
    [Collection("ExcelAddIn")]
    public class DataCommandTests
    {
        /// <summary>
        /// Ribbon button that runs every command line listed through Commands, top to bottom.
        /// </summary>
        const string Run = "btnRunSettingsSheet";

        /// <summary>
        /// Flattens a range's two-dimensional Value into one array. The array is enumerated row by
        /// row, so a one-row range comes back left to right. A single cell returns a scalar rather
        /// than an array, so callers always pass at least two cells.
        /// </summary>
        static object[] Row(Excel.Range range) => ((object[,])range.Value).Cast<object>().ToArray();

        /// <summary>
        /// Returns the workbook-level name's RefersTo formula text, such as "=DataPost!$A$2:$A$3".
        /// </summary>
        static string Refers(AddInSession s, string name) => s.Book.Names.Item(name).RefersTo;

        [Fact]
        public void GetDataKapitalForvaltning_builds_the_data_sheets_and_one_copy_per_department_once()
        {
            // Clears all four tables the KapitalForvaltning button reads, so leftover rows from
            // other tests cannot add sheets or rows.
            GlsEco.Empty("stamdata", "selskabetsgnstsaldi", "kapitalkontiselskab", "mellemregning");
            // The kapitalkontiselskab and mellemregning rows below are keyed by last calendar year
            // rather than the 2024 typed into TastSelv. The assertions on DataPosteringer and
            // DataMellemregning depend on those rows being found.
            int lastYear = DateTime.Now.Year - 1;
            GlsEco.Insert("stamdata", new { AFD_NR = "1", AFD_NR_SELSK = "4711", YEAR = "2024", AFD_NAVN = "Nordparken" });
            GlsEco.Insert("selskabetsgnstsaldi", new { AFD_NR = "4711", YEAR = "2024", ACC_DIM_1 = "12", ACC_DIM_3 = "7", GNS_SALDO = 10.5, ULT_SALDO = 20, DATO = new DateTime(2024, 6, 30) });
            // This row is dated after SlutDato (2024-12-31), so it must be left out; A3 of
            // DataSelskabetsGnsSaldi is asserted empty.
            GlsEco.Insert("selskabetsgnstsaldi", new { AFD_NR = "4711", YEAR = "2024", ACC_DIM_1 = "12", ACC_DIM_3 = "8", GNS_SALDO = 1, ULT_SALDO = 2, DATO = new DateTime(2025, 1, 1) });
            // Department 2 appears twice, giving three posting rows but only two distinct
            // departments to copy the template for.
            foreach (var department in new[] { "2", "1", "2" })
                GlsEco.Insert("kapitalkontiselskab", new { AFD_NR_SELSK = "4711", YEAR = lastYear.ToString(), AFD_NR = department, AAR = "2024", KONTO = 100, KONTOTEKST = "Kasse", BOGF = 5, BUD = 6, BUD_1 = 7 });
            GlsEco.Insert("mellemregning", new { AFD_NR_SELSK = "4711", YEAR = lastYear.ToString(), AFD_NR = "1", BOGF_1 = 3 });
            using (var s = new AddInSession())
            {
                // Fills TastSelv A1:A4 with system number, year, start date and end date. The
                // names added below point the command at these cells.
                s.Fill("TastSelv", "A1", new object[] { "4711" }, new object[] { "2024" },
                       new object[] { new DateTime(2024, 1, 1) }, new object[] { new DateTime(2024, 12, 31) });
                foreach (var (name, cell) in new[] { ("TastSelv_Systemnummer", "A1"), ("TastSelv_Year", "A2"), ("TastSelv_StartDato", "A3"), ("TastSelv_SlutDato", "A4") })
                    s.Book.Names.Add(name, s.Sheet("TastSelv").Range[cell]);
                // SettingsCopySheets is read back after the run as TRUE, which is how the copy
                // step is marked done.
                s.Sheet("Settings").Names.Add("SettingsCopySheets", "=Settings!$A$1");
                s.Sheet("CopySheet").Names.Add("rngOrgNo", "=CopySheet!$A$1");
                // Each copy gets its department number in rngOrgNo (A1), so B1 evaluates to ten
                // times that number.
                s.Sheet("CopySheet").Range["B1"].Value = "=A1*10";
                // The Total formula initially points at the template only. The run must rewrite it
                // to span the copies.
                s.Sheet("Total").Range["A1"].Value = "=SUM(CopySheet!B1)";
                s.Sheet("Total").PageSetup.PrintArea = "A1:A1";
                s.Sheet("TastSelv").Activate();

                // The KapitalForvaltning button returns no message on success, unlike the
                // command-list run.
                Assert.Empty(s.Press("btnKapitalForvaltning"));

                var names = s.Book.Worksheets.Cast<Excel.Worksheet>().Select(w => w.Name).ToArray();
                // The four data sheets come first in alphabetical order. The copies "2" and "1"
                // sit between the template and Total, in the order their departments first appear
                // in the posting rows.
                Assert.Equal(new[] { "DataMellemregning", "DataPosteringer", "DataSelskabetsGnsSaldi", "DataStamdataAfdelinger",
                                     "TastSelv", "Settings", "CopySheet", "2", "1", "Total" }, names);
                // DataStamdataAfdelinger is transposed: field names run down column A and each
                // department fills a column, so department 1 sits in B1.
                Assert.Equal(new object[] { "AFD_NR", 1d }, Row(s.Sheet("DataStamdataAfdelinger").Range["A1:B1"]));
                Assert.Equal(new object[] { "Afdeling", "Årstal", "Konto", "Gennemsnitssaldo", "Ultimosaldo" },
                             Row(s.Sheet("DataSelskabetsGnsSaldi").Range["A1:E1"]));
                Assert.Equal(10.5, s.Sheet("DataSelskabetsGnsSaldi").Range["D2"].Value);
                Assert.Null(s.Sheet("DataSelskabetsGnsSaldi").Range["A3"].Value);
                // Three posting rows, duplicates included, give rngFilter the range C2:C4.
                Assert.Equal("=DataPosteringer!$C$2:$C$4", Refers(s, "rngFilter"));
                Assert.Equal(3d, s.Sheet("DataMellemregning").Range["D2"].Value);
                Assert.Equal(2d, s.Sheet("2").Range["A1"].Value);
                Assert.Equal("=SUM('1:2'!B1)", s.Sheet("Total").Range["A1"].Formula);
                // The copies hold 2*10 and 1*10 in B1, so the rewritten SUM over '1:2' gives
                // 20+10=30.
                Assert.Equal(30d, s.Sheet("Total").Range["A1"].Value);
                Assert.Equal(Excel.XlSheetVisibility.xlSheetHidden, s.Sheet("Settings").Visible);
                Assert.Equal(true, s.Sheet("Settings").Range["SettingsCopySheets"].Value);

                // A second press must not create the copies again. The worksheet count stays at 10
                // because SettingsCopySheets is already set.
                s.Press("btnKapitalForvaltning");
                Assert.Equal(10, s.Book.Worksheets.Count);
            }
        }

        [Fact]
        public void GetDataStamdata_fills_the_companys_departments_transposed_and_names_them()
        {
            // Only the stamdata table is emptied and refilled here, so the sheet holds exactly the
            // departments below.
            GlsEco.Empty("stamdata");
            GlsEco.Insert("stamdata", new { AFD_NR = "1", AFD_NR_SELSK = "4711", YEAR = "2024", AFD_NAVN = "Nordparken", ANT_LEJL = 120 });
            GlsEco.Insert("stamdata", new { AFD_NR = "2", AFD_NR_SELSK = "4711", YEAR = "2024", AFD_NAVN = "Sydparken", ANT_LEJL = 80.5 });
            // This row belongs to company 4712 and must not appear, so only columns B and C are
            // filled.
            GlsEco.Insert("stamdata", new { AFD_NR = "9", AFD_NR_SELSK = "4712", YEAR = "2024", AFD_NAVN = "Andet selskab" });
            using (var s = new AddInSession())
            {
                s.Commands("GetDataStamdata^sheetname=DataStamdata^systemnr=4711^year=2024");

                // The command-list run reports one completion message when no command failed.
                Assert.Equal(new[] { "Procedure gennemført" }, s.Press(Run));

                var sheet = s.Sheet("DataStamdata");
                Assert.Equal(new object[] { "AFD_NR", 1d, 2d }, Row(sheet.Range["A1:C1"]));
                Assert.Equal(new object[] { "AFD_NAVN", "Nordparken", "Sydparken" }, Row(sheet.Range["A14:C14"]));
                // A fractional value such as 80.5 must keep its decimals on the transposed sheet.
                Assert.Equal(new object[] { "ANT_LEJL", 120d, 80.5 }, Row(sheet.Range["A38:C38"]));
                // The used range is A1:C191: one heading column plus two departments, over 191
                // field rows.
                Assert.Equal("$A$1:$C$191", sheet.UsedRange.Address[true, true]);
                Assert.Equal("=DataStamdata!$A$1:$C$191", Refers(s, "rngStamdataAfdelinger"));
                // rngStamDataAfdNr runs along row 1 to column IV whatever the department count,
                // while rngStamDataImport spans A4:GB191.
                Assert.Equal("=DataStamdata!$B$1:$IV$1", Refers(s, "rngStamDataAfdNr"));
                Assert.Equal("=DataStamdata!$A$4:$GB$191", Refers(s, "rngStamDataImport"));
            }
        }

        [Fact]
        public void GetDataPosteringer_lists_the_accounts_sorted_and_names_each_known_column()
        {
            GlsEco.Empty("posteringer");
            GlsEco.Insert("posteringer", new { AFD_NR = "1", YEAR = "2024", ACC_DIM_1 = "12", ACC_DIM_3 = "10", REGN = 5, BUD = 6 });
            GlsEco.Insert("posteringer", new { AFD_NR = "1", YEAR = "2024", ACC_DIM_1 = "12", ACC_DIM_3 = "7", REGN = 1000.5, BUD = 900 });
            // This 2023 row is outside the requested year. A4 stays empty, so it is not listed as
            // its own row.
            GlsEco.Insert("posteringer", new { AFD_NR = "1", YEAR = "2023", ACC_DIM_1 = "12", ACC_DIM_3 = "1", REGN = 1 });
            using (var s = new AddInSession())
            {
                // prefix=P is inserted into each defined name, which gives rngPAccount,
                // rngPRegnskab and rngPDataRange.
                s.Commands("GetDataPosteringer^sheetname=DataPost^systemnr=1^year=2024^prefix=P");

                s.Press(Run);

                var sheet = s.Sheet("DataPost");
                Assert.Equal(new object[] { "Konto", "Regnskab -2", "Regnskab -1", "Regnskab", "Budget" }, Row(sheet.Range["A1:E1"]));
                // The account number is ACC_DIM_1*10000+ACC_DIM_3, so 12 and 7 give 120007. It
                // sorts ahead of 120010 even though it was inserted second. The two earlier-year
                // columns are empty because no 2024 row carries them.
                Assert.Equal(new object[] { 120007d, null, null, 1000.5, 900d }, Row(sheet.Range["A2:E2"]));
                Assert.Equal(120010d, sheet.Range["A3"].Value);
                Assert.Null(sheet.Range["A4"].Value);
                Assert.Equal("=DataPost!$A$2:$A$3", Refers(s, "rngPAccount"));
                Assert.Equal("=DataPost!$D$2:$D$3", Refers(s, "rngPRegnskab"));
                // The named data range reaches column H, three columns past the headings asserted
                // above.
                Assert.Equal("=DataPost!$A$1:$H$3", Refers(s, "rngPDataRange"));
                // The new data sheet is added as the last worksheet.
                Assert.Equal(sheet.Index + 1, s.Book.Worksheets.Count);
            }
        }

        [Fact]
        public void GetBudget_lists_the_budget_of_the_department_and_year()
        {
            GlsEco.Empty("budget");
            GlsEco.Insert("budget", new { AFD_NR = "1", YEAR = "2024", ACC_DIM_1 = "11", ACC_DIM_3 = "5", REGN = 10, BUD_1 = 20, REGN_NU = 3 });
            // Department 2 is not the requested systemnr, so A3 must stay empty.
            GlsEco.Insert("budget", new { AFD_NR = "2", YEAR = "2024", ACC_DIM_1 = "11", ACC_DIM_3 = "6", REGN = 99 });
            using (var s = new AddInSession())
            {
                s.Commands("GetBudget^sheetname=DataBudget^systemnr=1^year=2024");

                s.Press(Run);

                // Account 11 with 5 gives 110005. REGN, BUD_1 and REGN_NU land in D, E and F, and
                // the realised column F is what rngRealiseret names.
                Assert.Equal(new object[] { 110005d, null, null, 10d, 20d, 3d }, Row(s.Sheet("DataBudget").Range["A2:F2"]));
                Assert.Null(s.Sheet("DataBudget").Range["A3"].Value);
                Assert.Equal("=DataBudget!$F$2", Refers(s, "rngRealiseret"));
            }
        }

        [Fact]
        public void GetDataSager_lists_the_cases_by_block_and_case_number()
        {
            GlsEco.Empty("sager");
            GlsEco.Insert("sager", new { AFD_NR = "1", YEAR = "2024", ACC_DIM_1 = "120", ACC_DIM_3 = "3", KONTOTXT = "Lån", ACC_DIM_5 = "S9", TXT = "Tag", PRIMO = 1, TILGANG = 2, ULTIMO = 3 });
            GlsEco.Insert("sager", new { AFD_NR = "1", YEAR = "2024", ACC_DIM_1 = "110", ACC_DIM_3 = "4", KONTOTXT = "Drift", ACC_DIM_5 = "S1", TXT = "Vinduer", PRIMO = 4, TILGANG = 5, ULTIMO = 9 });
            using (var s = new AddInSession())
            {
                s.Commands("GetDataSager^sheetname=DataSager^systemnr=1^year=2024");

                s.Press(Run);

                var sheet = s.Sheet("DataSager");
                // Rows are ordered by block, so block 110 (inserted second) comes first. Column C
                // is ACC_DIM_1*10 (1100), and column D is ACC_DIM_1*10000+ACC_DIM_3 (1100004).
                Assert.Equal(new object[] { 1d, 2024d, 1100d, 1100004d, "Drift", "S1", "Vinduer", 4d, 5d, 9d }, Row(sheet.Range["A2:J2"]));
                Assert.Equal("S9", sheet.Range["F3"].Value);
                // rngblok covers the block column of both rows.
                Assert.Equal("=DataSager!$C$2:$C$3", Refers(s, "rngblok"));
            }
        }

        [Fact]
        public void GetBudgetMedDato_sends_a_date_typed_as_text_unchanged()
        {
            GlsEco.Empty("budgetmeddato");
            GlsEco.Insert("budgetmeddato", new { AFD_NR = "1", YEAR = "2024", ACC_DIM_1 = "11", ACC_DIM_3 = "5", REGN = 10, DATO = new DateTime(2024, 3, 1) });
            GlsEco.Insert("budgetmeddato", new { AFD_NR = "1", YEAR = "2024", ACC_DIM_1 = "11", ACC_DIM_3 = "6", REGN = 20, DATO = new DateTime(2024, 4, 1) });
            using (var s = new AddInSession())
            {
                // The date is written as text in day.month.year form and must reach the procedure
                // as is. The row dated 1 April falls after it and is left out.
                s.Commands("GetBudgetMedDato^sheetname=DataBudget^systemnr=1^year=2024^date=31.03.2024");

                Assert.Equal(new[] { "Procedure gennemført" }, s.Press(Run));

                Assert.Equal(new object[] { 110005d, null, null, 10d }, Row(s.Sheet("DataBudget").Range["A2:D2"]));
                Assert.Null(s.Sheet("DataBudget").Range["A3"].Value);
            }
        }

        [Fact]
        public void GetDataFordelingSager_puts_each_value_under_its_heading()
        {
            GlsEco.Empty("fordelingsager");
            GlsEco.Insert("fordelingsager", new { ACC_DIM_5 = "S1", AFD_NR = "116", YEAR = "2024", TXT = "Tag", REGN_2 = 1, REGN_1 = 2, REGN = 3, BUD_1 = 4, DISP_1 = 5, REGN_NU = 6 });
            using (var s = new AddInSession())
            {
                // The department is not given as a parameter. The command reads it from the cell
                // named by FordelingsSager_Page and FordelingsSager_Range.
                s.Fill("TastSelv", "A1", new object[] { "116" });
                s.Commands("GetDataFordelingSager^sheetname=DataFordeling^year=2024^FordelingsSager_Page=TastSelv^FordelingsSager_Range=A1");

                s.Press(Run);

                var sheet = s.Sheet("DataFordeling");
                Assert.Equal(new object[] { "Konto", "Sagsnummer", "Afdeling", "Årstal", "Tekst", "Regnskab -2", "Regnskab -1", "Regnskab", "Budget +1", "Disponeret", "Realiseret" },
                             Row(sheet.Range["A1:K1"]));
                // Konto is empty because the row has no account dimensions. Every other value
                // lands under its own heading from column B onwards.
                Assert.Equal(new object[] { null, "S1", 116d, 2024d, "Tag", 1d, 2d, 3d, 4d, 5d, 6d }, Row(sheet.Range["A2:K2"]));
            }
        }

        [Fact]
        public void GetDataVALSAFENKontrolMedDato_reads_the_rows_up_to_the_date_in_the_sessions_format()
        {
            GlsEco.Empty("valsafenkontrolmeddato");
            GlsEco.Insert("valsafenkontrolmeddato", new { DATO = new DateTime(2024, 3, 1), AFD_NR = "1", YEAR = "2024", ACC_DIM_1 = "12", ACC_DIM_3 = "7", ACC_DIM_4 = "5", STEDNAVN = "Hal", REGN = 7 });
            GlsEco.Insert("valsafenkontrolmeddato", new { DATO = new DateTime(2024, 4, 1), AFD_NR = "1", YEAR = "2024", ACC_DIM_1 = "12", ACC_DIM_3 = "8", ACC_DIM_4 = "5", STEDNAVN = "Hal", REGN = 8 });
            using (var s = new AddInSession())
            {
                // A real date value in the cell, not text, so the formula below concatenates it in
                // the session's own display format.
                s.Fill("TastSelv", "A1", new object[] { new DateTime(2024, 3, 31) });
                // The command line is a formula whose result is the command text, so the date
                // parameter is built when the sheet is read.
                s.Commands("=\"GetDataVALSAFENKontrolMedDato^sheetname=DataKontrol^afdnr=1^year=2024^prefix=K^date=\"&TastSelv!A1");

                Assert.Equal(new[] { "Procedure gennemført" }, s.Press(Run));

                var sheet = s.Sheet("DataKontrol");
                // Data starts in column D: account 120007 (12*10000+7), ACC_DIM_4, STEDNAVN, three
                // empty year columns, then REGN. The April row is past the date and A3 stays
                // empty.
                Assert.Equal(new object[] { 120007d, 5d, "Hal", null, null, null, 7d }, Row(sheet.Range["D2:J2"]));
                Assert.Null(sheet.Range["A3"].Value);
                Assert.Equal("=DataKontrol!$E$2", Refers(s, "rngFilter"));
                // prefix=K yields rngKRegnskab on the REGN column, while rngFilter keeps no
                // prefix.
                Assert.Equal("=DataKontrol!$J$2", Refers(s, "rngKRegnskab"));
            }
        }

        [Fact]
        public void GetForvaltningsrevisionKonti_puts_its_sheet_before_the_last_with_its_own_names()
        {
            GlsEco.Empty("forvrevkonti");
            GlsEco.Insert("forvrevkonti", new { AFD_NR_SELSK = "4711", YEAR = "2024", AFD_NR = "2", KONTO = "115", REGN_2 = 1, REGN_1 = 2, REGN = 3 });
            GlsEco.Insert("forvrevkonti", new { AFD_NR_SELSK = "4711", YEAR = "2024", AFD_NR = "1", KONTO = "116", REGN_2 = 4, REGN_1 = 5, REGN = 6 });
            using (var s = new AddInSession())
            {
                // No sheetname parameter is given, so the sheet is always named
                // DataForvaltningskonti.
                s.Commands("GetForvaltningsrevisionKonti^systemnr=4711^year=2024");

                s.Press(Run);

                var sheet = s.Sheet("DataForvaltningskonti");
                // The sheet is placed just before the last worksheet rather than at the end.
                Assert.Equal(s.Book.Worksheets.Count - 1, sheet.Index);
                // Department 1 comes first although it was inserted second. The row ends with the
                // company number and year taken from the parameters.
                Assert.Equal(new object[] { 1d, 116d, 4d, 5d, 6d, 4711d, 2024d }, Row(sheet.Range["A2:G2"]));
                // Each name spans B2:B3 or E2:E3, covering both rows.
                Assert.Equal("=DataForvaltningskonti!$B$2:$B$3", Refers(s, "DataForvaltningsKonti_Konto"));
                Assert.Equal("=DataForvaltningskonti!$E$2:$E$3", Refers(s, "DataForvaltningsKonti_Regnskab"));
            }
        }

        [Fact]
        public void GetDiskontoSats_spans_the_rates_from_the_start_to_the_end_date()
        {
            GlsEco.Empty("diskonto");
            GlsEco.Insert("diskonto", new { AFD_NR = "1", YEAR = "2024", START_DATO = "01.01.2024", SLUT_DATO = "30.06.2024", RENTE_SATS = 3.5 });
            GlsEco.Insert("diskonto", new { AFD_NR = "1", YEAR = "2024", START_DATO = "01.07.2024", SLUT_DATO = "31.12.2024", RENTE_SATS = 3.25 });
            using (var s = new AddInSession())
            {
                // startdate and enddate are passed as Excel serial numbers.
                s.Commands("GetDiskontoSats^sheetname=DataDiskonto^systemnr=1^year=2024^startdate=45300^enddate=45600");

                s.Press(Run);

                var sheet = s.Sheet("DataDiskonto");
                // The first row's start and the last row's end take the command's startdate and
                // enddate. The boundary between the two rows comes from the rows' own dates.
                Assert.Equal(new object[] { 1d, 2024d, 45300d, 45473d, 3.5 }, Row(sheet.Range["A2:E2"]));
                Assert.Equal(new object[] { 1d, 2024d, 45474d, 45600d, 3.25 }, Row(sheet.Range["A3:E3"]));
            }
        }

        [Fact]
        public void An_empty_result_is_listed_as_no_data_and_the_run_goes_on()
        {
            GlsEco.Empty("posteringer", "sager");
            // Only a 2023 row exists, so the 2024 posting request returns nothing, and the sager
            // table is empty.
            GlsEco.Insert("posteringer", new { AFD_NR = "1", YEAR = "2023", ACC_DIM_1 = "12", ACC_DIM_3 = "1", REGN = 1 });
            using (var s = new AddInSession())
            {
                s.Commands("GetDataPosteringer^sheetname=DataPost^systemnr=1^year=2024", "GetDataSager^sheetname=DataSager^systemnr=1^year=2024",
                           "Afdelingsliste");

                var messages = s.Press(Run);

                // Each empty result adds its own line under the completion message instead of
                // stopping the run.
                Assert.Equal(new[] { "Procedure gennemført\n - Ingen data at hente for GetDataPosteringer\n - Ingen sager at hente" }, messages);
                // The third command still runs after the two empty ones, as a call to the
                // common.xla macro.
                Assert.Equal(new[] { "common.xla!Afdelingsliste()" }, s.App.MacroCalls);
            }
        }
    }
}
