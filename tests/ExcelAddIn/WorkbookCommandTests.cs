/*
 * Tests the command-list commands that work on the open workbook alone: copying a template sheet
 * per value, building a VAT sheet, inserting a picture, refreshing pivots and recalculating, and
 * relaying commands to common.xla macros. Each test writes command lines with Commands, presses
 * the run button and reads back sheets, names and the recorded macro calls. The runs also check
 * shared rules: a finished command is stamped in DataSettingsSheet and not run again, and
 * duplicate lines run once. A failing command is listed and the run goes on, while a missing or
 * valueless parameter stops the run. Excel's interactive state is restored in every case.
 */
using System.Linq;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Tests.ExcelAddIn
{
    /// <summary>The workbook commands that need no database, run from the ribbon's command-list button.</summary>
    [Collection("ExcelAddIn")]
    public class WorkbookCommandTests
    {
        /// <summary>
        /// The ribbon button that runs the command list.
        /// </summary>
        const string Run = "btnRunSettingsSheet";
        /// <summary>
        /// Copies CopySheet once per value in rngOrgs on Data, writes each value into rngOrgNo on
        /// its copy, and points Total's formulas at the copies.
        /// </summary>
        const string CopySheets = "CopySheets^datasheetname=Data^readrange=rngOrgs^copysheetname=CopySheet^replacerange=rngOrgNo^totalsheetname=Total";

        /// <summary>Data with organisation numbers, a CopySheet template and a Total sheet summing it.</summary>
        static void CopySheetsWorkbook(AddInSession s)
        {
            // rngOrgs is only the first column of Data A1:B4: 10, 20, 10, 30, with 10 repeated so
            // that duplicates must collapse to one copy.
            s.Book.Names.Add("rngOrgs", s.Fill("Data", "A1", new object[] { "10", "Nord" }, new object[] { "20", "Syd" },
                                                   new object[] { "10", "Nord" }, new object[] { "30", "Vest" }).Columns[1]);
            var template = s.Sheet("CopySheet");
            template.Range["B1"].Value = "0";
            // B2 doubles the number written into rngOrgNo, so copies 10, 20 and 30 hold 20, 40 and
            // 60.
            template.Range["B2"].Value = "=B1*2";
            s.Book.Names.Add("rngOrgNo", template.Range["B1"]);
            var total = s.Sheet("Total");
            total.Range["A1"].Value = "=SUM(CopySheet!B2)";
            total.PageSetup.PrintArea = "$A$1:$B$5";
        }

        [Fact]
        public void RunSettingsSheet_runs_each_unique_command_once_and_stamps_the_run_once_ones()
        {
            using (var s = new AddInSession())
            {
                CopySheetsWorkbook(s);
                s.Fill("TastSelv", "B1", new object[] { "4711" });
                // The second line is a formula that evaluates to the same text as the fourth, so
                // both count as one command. NoSuchCommand is an unknown name that the run passes
                // over.
                s.Commands(CopySheets, "=\"DistributeNumbersUdlejning^range=\"&TastSelv!B1", "NoSuchCommand^a=1",
                           "DistributeNumbersUdlejning^range=4711", "ReCalc");

                var messages = s.Press(Run);

                Assert.Equal(new[] { "Procedure gennemført" }, messages);
                var cells = s.Sheet("DataSettingsSheet").Range["A1:A5"].Value;
                // CopySheets in row 1 is stamped "Executed: " so it is skipped next time. The
                // unknown command in row 3 keeps its text.
                Assert.StartsWith("Executed: ", (string)cells[1, 1]);
                Assert.Equal("NoSuchCommand^a=1", cells[3, 1]);
                // The duplicated DistributeNumbersUdlejning reached common.xla exactly once.
                Assert.Equal(new[] { "common.xla!DistributeNumbersUdlejning(4711)" }, s.App.MacroCalls);
                Assert.True(s.App.Interactive);
                // The run leaves TastSelv active and Excel interactive, whatever sheet the
                // commands touched.
                Assert.Equal("TastSelv", s.App.ActiveSheet.Name);

                // The stamped command is not run again.
                s.Press(Run);
                // Still eight sheets: the three copies were not made again.
                Assert.Equal(8, s.Book.Worksheets.Count);
            }
        }

        [Fact]
        public void CopySheets_copies_the_template_per_value_and_makes_the_total_sum_over_the_copies()
        {
            using (var s = new AddInSession())
            {
                CopySheetsWorkbook(s);
                s.Commands(CopySheets);

                s.Press(Run);

                var names = s.Book.Worksheets.Cast<Excel.Worksheet>().Select(w => w.Name).ToArray();
                // The copies sit between the template and Total in the order 30, 20, 10, and the
                // repeated 10 made only one sheet.
                Assert.Equal(new[] { "TastSelv", "Data", "CopySheet", "30", "20", "10", "Total", "DataSettingsSheet" }, names);
                Assert.Equal(20d, s.Sheet("10").Range["B2"].Value);
                Assert.Equal(30d, s.Sheet("30").Range["rngOrgNo"].Value);
                Assert.Equal("=SUM('10:30'!B2)", s.Sheet("Total").Range["A1"].Formula);
                // The SUM over '10:30' adds 20+40+60=120.
                Assert.Equal(120d, s.Sheet("Total").Range["A1"].Value);
                Assert.Equal(Excel.XlSheetVisibility.xlSheetHidden, s.Sheet("CopySheet").Visible);
            }
        }

        [Fact]
        public void CopySheets_with_a_second_column_names_the_copies_by_the_first_and_fills_both()
        {
            using (var s = new AddInSession())
            {
                CopySheetsWorkbook(s);
                s.Book.Names.Add("rngName", s.Sheet("CopySheet").Range["B3"]);
                // readrange2offset=1 takes the second value from one column to the right of
                // rngOrgs, and replacerange2 is where each copy receives it.
                s.Commands(CopySheets + "^readrange2offset=1^replacerange2=rngName");

                s.Press(Run);

                // The values come last-seen first, so the copies stand in reading order.
                var copies = s.Book.Worksheets.Cast<Excel.Worksheet>().Skip(3).Take(3).Select(w => w.Name + "=" + w.Range["B3"].Value);
                Assert.Equal(new[] { "10=Nord", "20=Syd", "30=Vest" }, copies);
                // The range now runs '30:10' because the copies stand the other way round, but it
                // still covers all three: 120.
                Assert.Equal("=SUM('30:10'!B2)", s.Sheet("Total").Range["A1"].Formula);
                Assert.Equal(120d, s.Sheet("Total").Range["A1"].Value);
            }
        }

        [Fact]
        public void OpretMomsArk_lists_each_case_with_vat_and_subtotals_and_names_the_block()
        {
            using (var s = new AddInSession())
            {
                // Each Konti row is account, name, case, voucher, date, amount, case name and
                // type. The type decides which VAT rate applies.
                s.Fill("Konti", "A1",
                    new object[] { "Konto", "Navn", "Sag", "Bilag", "Dato", "Beløb", "Sagsnavn", "Type" },
                    new object[] { "1", "a", "S1", "B1", "d1", "1000", "Sag et", "IMA" },
                    new object[] { "2", "b", "S1", "B2", "d2", "200", "Sag et", "UMA" },
                    new object[] { "3", "c", "S2", "B3", "d3", "400", "Sag to", "UMS" });
                // The marker in B8 must end up below the generated block, which is inserted above
                // it.
                s.Sheet("Moms").Range["B8"].Value = "Slut";
                // The rates are written with a comma decimal separator, 0,25 and 0,2.
                s.Commands("OpretMomsArk^kontisheet=Konti^imamoms=0,25^umamoms=0,2^sheetname=Moms^prefix=A");

                Assert.Equal(new[] { "Procedure gennemført" }, s.Press(Run));

                var moms = s.Sheet("Moms");
                Assert.Equal("S1", moms.Range["B8"].Value);
                Assert.Equal("Sag et", moms.Range["D8"].Value);
                // IMA uses imamoms: 1000*0.25 gives 250 in J, nothing in K, and 1000-250=750 in L.
                Assert.Equal(new object[] { 1000d, 250d, 0d, 750d }, Row(moms.Range["I10:L10"]));
                // UMA uses umamoms: 200*0.2 gives 40 in K, and 200-40 leaves 160.
                Assert.Equal(new object[] { 200d, 0d, 40d, 160d }, Row(moms.Range["I11:L11"]));
                Assert.Equal("=SUM(I10:I11)", moms.Range["I13"].Formula);
                Assert.Equal("S1", moms.Range["B13"].Value);
                Assert.Equal("S2", moms.Range["B15"].Value);
                // UMS takes both rates: 400*0.25=100 and 400*0.2=80, leaving 400-100-80=220.
                Assert.Equal(new object[] { 400d, 100d, 80d, 220d }, Row(moms.Range["I17:L17"]));
                // Case S2 has one line, so its subtotal row repeats that line.
                Assert.Equal(new object[] { 400d, 100d, 80d, 220d }, Row(moms.Range["I19:L19"]));
                Assert.Equal("Slut", moms.Range["B20"].Value);
                // The sheet-level name takes its prefix from prefix=A and covers every case block,
                // B8:L19.
                Assert.Equal("=Moms!$B$8:$L$19", moms.Names.Item("A_moms_alle").RefersTo);
            }
        }

        static object[] Row(Excel.Range range) => ((object[,])range.Value).Cast<object>().ToArray();

        [Fact]
        public void A_failing_OpretMomsArk_is_listed_and_the_run_goes_on()
        {
            using (var s = new AddInSession())
            {
                // OpretMomsArk names a Konti sheet that does not exist, so it fails. The next
                // command must still run.
                s.Commands("OpretMomsArk^kontisheet=Konti^sheetname=Moms", "DistributeNumbersVentelister^range=A1");

                var messages = s.Press(Run);

                Assert.Equal(new[] { "Procedure gennemført\n - Opretning af Moms ark fejlede." }, messages);
                Assert.Equal(new[] { "common.xla!DistributeNumbersVentelister(A1)" }, s.App.MacroCalls);
            }
        }

        [Fact]
        public void A_missing_parameter_stops_the_run_before_later_commands_and_stamps()
        {
            using (var s = new AddInSession())
            {
                CopySheetsWorkbook(s);
                // DistributeNumbersKonti lacks its range parameter. The run stops there, so the
                // CopySheets and Afdelingsliste lines that follow are neither run nor stamped.
                s.Commands("DistributeNumbersKonti^konto1=1", CopySheets, "Afdelingsliste");

                var messages = s.Press(Run);

                Assert.Equal(new[] { "Der manglede en påkrævet parameter i kommandoen: DistributeNumbersKonti." }, messages);
                Assert.Empty(s.App.MacroCalls);
                // A2 still holds the bare command text, which proves CopySheets was not stamped.
                Assert.Equal(CopySheets, s.Sheet("DataSettingsSheet").Range["A2"].Value);
                Assert.True(s.App.Interactive);
            }
        }

        [Fact]
        public void A_parameter_without_a_value_stops_the_run_and_gives_Excel_back()
        {
            using (var s = new AddInSession())
            {
                // A key with no "=value" is a parameter error, and it too ends the run before
                // Afdelingsliste.
                s.Commands("DistributeNumbersKonti^konto1", "Afdelingsliste");

                var messages = s.Press(Run);

                Assert.Equal(new[] { "Fejl i parametrene til kommandoen: DistributeNumbersKonti." }, messages);
                Assert.Empty(s.App.MacroCalls);
                Assert.True(s.App.Interactive);
            }
        }

        [Fact]
        public void Macro_relays_hand_their_parameters_to_the_workbook_macros()
        {
            using (var s = new AddInSession())
            {
                s.Fill("Kilde", "A2", new object[] { "x" }, new object[] { "y" }, new object[] { "z" });
                // Mål is not created here. The relay only passes the text to the macro.
                s.Commands("AddDataToRange^destinationrange=Mål!A1^sourcesheetname=Kilde",
                           "IndsætSager^bloknr=3^lånbloktype=120^insertsheet=Lån^datasheet=DataSager",
                           "DistributeNumbersKonti^range=R^konto1=1^konto2=2", "HandleAfdelingsRenter_for_Markedsrenter");

                s.Press(Run);

                Assert.Equal(new[]
                {
                    "common.xla!AddDataToRange(Mål!A1, Kilde, 3)", "common.xla!IndsætSager2(3, 120, Lån, DataSager)",
                    "common.xla!DistributeNumbersKonti(R, 1, 2)", "common.xla!HandleMarkeds_AfdelingsRenter()"
                }, s.App.MacroCalls);
            }
        }

        [Fact]
        public void InsertPicture_puts_the_picture_in_its_own_size_at_the_cell()
        {
            // A unique temporary file name keeps parallel or repeated runs from sharing the
            // picture.
            string png = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "logo-" + System.Guid.NewGuid().ToString("N") + ".png");
            using (var bitmap = new System.Drawing.Bitmap(96, 48))
            {
                // At 96 dpi, 96 by 48 pixels is 72 by 36 points (pixels*72/96), the size asserted
                // below.
                bitmap.SetResolution(96, 96);
                bitmap.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            }
            using (var s = new AddInSession())
            {
                // Creates the Forside sheet before the command refers to it.
                s.Sheet("Forside");
                // The second InsertPicture lacks path, so it must fail without adding a shape.
                s.Commands("InsertPicture^sheetname=Forside^range=C3^path=" + png, "InsertPicture^sheetname=Forside^range=A1");

                var messages = s.Press(Run);

                var picture = s.Sheet("Forside").Shapes.Item(1);
                // Left and Top come from cell C3, and width and height from the picture's own
                // size.
                Assert.Equal(new[] { png, "96", "30", "72", "36" },
                             new object[] { picture.Filename, picture.Left, picture.Top, picture.Width, picture.Height }.Select(v => v.ToString()));
                Assert.Equal(1, s.Sheet("Forside").Shapes.Count);
                Assert.Equal(new[] { "Der manglede en påkrævet parameter i kommandoen: InsertPicture." }, messages);
            }
            // The picture file is deleted only after the session has closed.
            System.IO.File.Delete(png);
        }

        [Fact]
        public void RefreshPivot_rereads_every_pivot_source_and_ReCalc_rebuilds_the_calculation()
        {
            using (var s = new AddInSession())
            {
                s.Fill("Data", "A1", new object[] { "Konto", "Beløb" }, new object[] { "1", "5" });
                // The cache is created while Data holds just one data row under its headings.
                var cache = s.Book.PivotCaches().Create(Excel.XlPivotTableSourceType.xlDatabase, "Data!A1:B50");
                // These two rows are added after the cache exists, so only a refresh can count
                // them.
                s.Fill("Data", "A3", new object[] { "2", "7" }, new object[] { "3", "9" });
                s.Commands("RefreshPivot", "ReCalc");

                s.Press(Run);

                Assert.Equal(3, cache.RecordCount);
                // Row 4 of the cache's records is the last data row added, and its amount is 9.
                Assert.Equal(9d, cache.Records[4, 2]);
                Assert.Equal(2, s.App.FullRebuilds); // ReCalc's and the run's own at its end
                Assert.True(s.App.ScreenUpdating);
            }
        }
    }
}
