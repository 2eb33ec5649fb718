/*
 * Tests the chart add-in's ribbon commands against a live Excel workbook. The constructor runs the
 * real start with an invalid licence, so folders, modules, templates and the refusal are read from
 * a registry key and a temp folder. It then sets up by reflection what the start would have built:
 * a facade holding a CcAddin, the language tables, and Entry._config replaced by the Modules
 * buttons. Each test selects or creates a chart and presses buttons through a fresh CallDirector,
 * as the ribbon would. It then checks the chart, its alt-text history, or the files written.
 * Dispose removes the registry key and the temp folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using ChartsCommon;
using ChartsCommon.ChartSystem.Helpers;
using ChartsCommon.Classes;
using ChartsCommon.Enum;
using ChartsCommon.GUI;
using ChartsCommon.GUI.UserControls;
using CommonLib;
using Microsoft.Office.Core;
using Microsoft.Win32;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using static Tests.ControlTree;

namespace Tests.Charts
{
    /// <summary>
    /// The chart add-in in the Excel stand-in. Its start (new Init, as the host makes it) reads the folders,
    /// modules and templates from the registry and then refuses: there is no valid licence. The tests go on
    /// behind that check - the facade the start would have made, the ribbon's module elements as the ribbon
    /// build tags them - and press the buttons through CallDirector.ButtonClicked, as the host does.
    /// </summary>
    /// <summary>
    /// CommonLib's state is static (folders, modules, templates, language) and the chart tests answer the
    /// dialogs that are open: these tests run alone.
    /// </summary>
    [CollectionDefinition("CommonLib", DisableParallelization = true)]
    public class CommonLibCollection
    {
    }

    [Collection("CommonLib")]
    public class ChartCommandTests : IDisposable
    {
        /// <summary>
        /// Registry key name under HKCU\SOFTWARE, and the product name passed to the language build
        /// and the ribbon build.
        /// </summary>
        const string Product = "CorporateCharts";
        const string Modules = @"<modules>
  <button rRef='title_left' enable='onChart' visible='always'><cmd case='chart_title_pos' val='chart,left'/></button>
  <button rRef='title_remove'><cmd case='chart_title_remove'/></button>
  <button rRef='legend_bottom'><cmd case='legend_pos' val='bottom,chart,left'/></button>
  <button rRef='legend_remove'><cmd case='legend_remove'/></button>
  <button rRef='labels_center'><cmd case='datalabels_pos' val='center'/></button>
  <button rRef='labels_remove'><cmd case='datalabels_remove'/></button>
  <button rRef='axis_title_right'><cmd case='axis_title_pos' val='primary,x' pos='right'/></button>
  <button rRef='axis_title_remove'><cmd case='axis_title_remove' val='primary,x'/></button>
  <button rRef='font_up'><cmd case='font_size_all' increment='2'/></button>
  <button rRef='copy_fill'><cmd case='copy_fill' input='@templ'/><cmd case='apply'/></button>
  <button rRef='copy_legend'><cmd case='copy_from' input='@templ' targetXml='over' xpath='//c:legend'/><cmd case='apply'/></button>
  <button rRef='legend_value'><cmd case='value' input='val;l' targetXml='override' xpath='//c:legend/c:legendPos'/><cmd case='apply'/></button>
  <button rRef='save'><cmd case='save'><item type='simpletarget'/><item type='sizechooser'/><item type='customlabel' title='Department' labelname='department'/></cmd></button>
  <button rRef='create'><cmd case='create' input='@templ'/></button>
  <button rRef='apply'><cmd case='apply' input='@templ'/></button>
  <button rRef='create_apply'><cmd case='create_apply' input='@templ'/></button>
  <button rRef='reapply'><cmd case='reapply'/></button>
</modules>";
        /// <summary>
        /// Fill colours in the value form of Excel's RGB property, set on the template's series and
        /// compared with values read back from charts.
        /// </summary>
        const int Red = 0x0000FF, Green = 0x00FF00;

        /// <summary>
        /// A fresh folder per test instance, so parallel leftovers or earlier runs cannot feed
        /// files into a test.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "charts-" + Guid.NewGuid().ToString("N"));
        readonly Excel.Application excel = new Excel.Application();
        readonly Excel.Worksheet sheet;
        readonly Init init;
        readonly string refusal;
        /// <summary>
        /// Entry._config as the start read it from the modules folder, kept so a test can switch
        /// back from the Modules buttons.
        /// </summary>
        readonly XDocument readModules;

        public ChartCommandTests()
        {
            // The sheet must exist before MakeTemplate, which draws the template chart on it.
            sheet = excel.Workbooks.Add().Worksheets[1];
            // Written before Init so the start finds one real module; the key-list test later
            // builds its ribbon from it.
            Write("modules/10_Charts/new.xml", "<button label='cc_new_chart' show='Main'/>");
            MakeTemplate(Path.Combine(root, "content", "Corporate"));
            // Init reads these values, so they must be written before it is constructed.
            using (var key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\" + Product))
            {
                key.SetValue("License", "not-a-licence");
                key.SetValue("RootFolder", Path.Combine(root, "root"));
                key.SetValue("UserRootFolder", Path.Combine(root, "user"));
                key.SetValue("ModulesFolder1", Path.Combine(root, "modules"));
                key.SetValue("ContentFolder1", Path.Combine(root, "content"));
            }
            init = new Init(AppDefinition.Excel, excel, new Microsoft.Office.Tools.Excel.ApplicationFactory(), () => 0);
            // With the licence value rejected, GetRibbon returns the refusal text and leaves
            // CallDirector unset.
            refusal = init.GetRibbon();

            // Behind the check: the facade and the tagged module elements the start would have made.
            var facade = FormatterServices.GetUninitializedObject(typeof(CommonFacade));
            typeof(CommonFacade).GetField("_addin", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(facade, new CcAddin(init));
            init.Facade = (CommonFacade)facade;
            BuildLanguage("en-GB");
            // The start has already filled Entry._config from the modules folder; swapping in
            // Modules makes every test button resolvable.
            readModules = Entry._config;
            Entry._config = XDocument.Parse(Modules);
        }

        /// <summary>
        /// Writes text to a path under root, creating any missing folders first.
        /// </summary>
        void Write(string relative, string text)
        {
            string path = Path.Combine(root, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        /// <summary>
        /// Invokes a static method of any visibility by name. The name must be unique among the
        /// type's static methods, or GetMethod throws.
        /// </summary>
        static object Call(Type type, string method, params object[] args) =>
            type.GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, args);

        /// <summary>
        /// Sets the private static language preference and then rebuilds the translation tables
        /// from root/root/Language. The order matters because Build reads the preference.
        /// </summary>
        void BuildLanguage(string preference)
        {
            typeof(Entry).GetField("LanguagePref", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, preference);
            Call(typeof(LanguageHandling), "Build", Path.Combine(root, "root", "Language"), Product);
        }

        public void Dispose()
        {
            // Removes the whole product key, so the next instance's Init sees only the values it
            // writes.
            Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\" + Product);
            Directory.Delete(root, true);
        }

        /// <summary>
        /// The template "Corporate": a titled bar chart 400 by 300 with the legend on top, red and green series
        /// with centred labels, sample data, and a history that puts the title on the left.
        /// </summary>
        void MakeTemplate(string folder)
        {
            // The frame is 400 by 300 points, matching the width and height written to config.xml
            // below.
            var frame = sheet.ChartObjects().Add(0, 0, 400, 300);
            Excel.Chart chart = frame.Chart;
            chart.ChartType = XlChartType.xlBarClustered;
            chart.HasTitle = true;
            chart.ChartTitle.Text = "Corporate";
            chart.Legend.Position = XlLegendPosition.xlLegendPositionTop;
            var series = chart.SeriesCollection().Cast<Excel.Series>().ToList();
            series[0].Format.Fill.ForeColor.RGB = Red;
            series[1].Format.Fill.ForeColor.RGB = Green;
            series[0].HasDataLabels = true;
            series[0].DataLabels().Position = XlDataLabelPosition.xlLabelPositionCenter;
            // SaveChartTemplate writes the .crtx into root, so the folder must exist.
            Directory.CreateDirectory(root);
            string crtx = Path.Combine(root, "corporate.crtx");
            chart.SaveChartTemplate(crtx);
            // The unpacked folder becomes the "Corporate" template. The frame is then deleted so
            // each test starts with no charts on the sheet.
            TemplatePacker.Unpack(crtx, folder);
            frame.Delete();

            // CRLF-separated key=value lines; the create test expects the new frame to take this
            // 400 by 300 size.
            File.WriteAllText(Path.Combine(folder, "config.xml"), "size=overwrite\r\nwidth=400\r\nheight=300\r\n");
            // The first row names the series (North, South) after an empty cell, and each further
            // row is a category followed by its values.
            File.WriteAllText(Path.Combine(folder, "data.xml"), ";North;South\nQ1;1;2\nQ2;3;4");
            var info = new ChartInfo();
            info.SetChartType(XlChartType.xlBarClustered);
            // The stored history runs chart_title_pos left on key 0, which is why a created chart
            // ends with its title at Left 0.
            info.FunctionHistory[0] = XElement.Parse("<cmd case='chart_title_pos' val='chart,left' IsRe='1'/>");
            File.WriteAllText(Path.Combine(folder, "alt.xml"), info.GetAsXml());
        }

        /// <summary>A new column chart on the sheet, selected.</summary>
        Excel.Chart SelectedChart()
        {
            // A 360 by 216 frame; these are the sizes the save test expects to find in the saved
            // config.
            var frame = sheet.ChartObjects().Add(10, 10, 360, 216);
            // Activating the frame makes it the active chart, which is what enables the onChart
            // controls and what the commands act on.
            frame.Activate();
            return frame.Chart;
        }

        /// <summary>
        /// For example, Press("apply", "Corporate") sends "cc:apply#Corporate"; without a template
        /// the id is just "cc:" + rRef.
        /// </summary>
        void Press(string button, string template = null) =>
            new CallDirector(init).ButtonClicked("cc:" + button + (template == null ? "" : "#" + template));

        /// <summary>
        /// The command history lives in the alternative text of the ChartObject shape that holds
        /// the chart.
        /// </summary>
        static ChartInfo History(Excel.Chart chart) => ChartInfo.ParseString(((Excel.ChartObject)chart.Parent).ShapeRange.AlternativeText);

        static List<Excel.Series> Series(Excel.Chart chart) => chart.SeriesCollection().Cast<Excel.Series>().ToList();

        /// <summary>
        /// The constructor already ran the start, so this test only reads what it returned.
        /// </summary>
        [Fact]
        public void Without_a_licence_the_start_returns_the_refusal_instead_of_the_ribbon()
        {
            // The text mentions a licence and holds no ribbon XML, and no CallDirector was
            // created; the other tests therefore build their own.
            Assert.Contains("licen", refusal, StringComparison.OrdinalIgnoreCase);
            Assert.DoesNotContain("customUI", refusal);
            Assert.Null(init.CallDirector);
        }

        [Fact]
        public void Texts_are_translated_by_the_client_file_then_the_chosen_language_then_english()
        {
            // The English file lacks nothing used here, the Danish file lacks cc_new_chart, and
            // the client file holds only cc_save.
            Write("root/Language/CorporateCharts.en-GB.xml", "<t><cc_save>Save</cc_save><cc_apply>Apply</cc_apply><cc_new_chart>New chart</cc_new_chart></t>");
            Write("root/Language/CorporateCharts.DA-DK.xml", "<t><cc_save>Gem</cc_save><cc_apply>Anvend</cc_apply></t>");
            Write("root/Language/CorporateChartsClient.DA-DK.xml", "<t><cc_save>Gem skabelon</cc_save></t>");
            // The chosen language is looked up in upper case: the files are named so.
            BuildLanguage("da-DK");
            // Each key takes the first layer that holds it: cc_save from the client file, cc_apply
            // from the chosen language, cc_new_chart from English. cc_other is in no file and
            // comes back as the key itself.
            Assert.Equal(new[] { "Gem skabelon", "Anvend", "New chart", "cc_other" },
                new[] { "cc_save", "cc_apply", "cc_new_chart", "cc_other" }.Select(LanguageHandling.Translate));
        }

        [Fact]
        public void The_key_list_gives_a_ribbon_button_its_shortcut()
        {
            Write("root/Configuration/RibbonTemplate.xml",
                "<customUI xmlns='~V~'><ribbon><tabs><tab idQ='sd:Main' label='TABNAME'><group idQ='sd:Anchor' label='end'/></tab></tabs></ribbon></customUI>");
            Write("root/Configuration/RibbonConfig.xml", "<RibbonConfig/>");
            Write("root/Configuration/RibbonShowMap.xml", "<ShowMap><Main><tab idQ='Anchor'/></Main></ShowMap>");
            Write("root/Configuration/CorporateCharts.keys.xml", "<keys><cc_new_chart>Ctrl+J</cc_new_chart></keys>");
            // Switches back to the modules read from disk, so the ribbon holds new.xml's button,
            // whose label is cc_new_chart.
            Entry._config = readModules;
            string template = (string)Call(typeof(Entry), "FinalRibbonMods", Path.Combine(root, "root/Configuration/RibbonTemplate.xml"), 0, Product);
            var builder = Activator.CreateInstance(typeof(Entry).Assembly.GetType("CommonLib.Classes.RibbonBuilder"), init.Facade);
            string target = Path.Combine(root, "ribbon.xml");

            // The finished ribbon XML is written to target. With no language files here, the label
            // stays the key cc_new_chart.
            Call(typeof(RibbonHandling), "BuildRibbonXml", template, target, 0, builder);

            var button = XDocument.Load(target).Descendants().Single(e => e.Name.LocalName == "button");
            // The keys file maps the label cc_new_chart to Ctrl+J, and the screentip becomes label
            // plus key in brackets.
            Assert.Equal("cc_new_chart (Ctrl+J)", button.Attribute("screentip").Value);
        }

        [Fact]
        public void A_control_that_needs_a_chart_is_enabled_only_while_one_is_selected()
        {
            // title_left is marked enable='onChart'. While nothing is selected GetEnable is false,
            // and after SelectedChart activates a frame it turns true.
            Assert.False(new CallDirector(init).GetEnable("cc:title_left"));
            SelectedChart();
            Assert.True(new CallDirector(init).GetEnable("cc:title_left"));
        }

        [Fact]
        public void The_chart_title_goes_to_the_left_and_is_removed()
        {
            var chart = SelectedChart();
            Press("title_left");
            Assert.True(chart.HasTitle);
            // val 'chart,left' puts the title at the chart's left edge, so its Left is 0.
            Assert.Equal(0, chart.ChartTitle.Left);
            Press("title_remove");
            Assert.False(chart.HasTitle);
            // The removal is recorded in the alt-text history under key 0, the same key the
            // template's title command uses.
            Assert.Equal("chart_title_remove", History(chart).FunctionHistory[0].Attribute("case").Value);
        }

        [Fact]
        public void The_legend_docks_at_the_bottom_left_and_is_removed()
        {
            var chart = SelectedChart();
            Press("legend_bottom");
            Assert.Equal(XlLegendPosition.xlLegendPositionBottom, chart.Legend.Position);
            Assert.Equal(0, chart.Legend.Left);
            // val 'bottom,chart,left' docks the legend at the bottom, flush left, with its bottom
            // edge 6 points above the chart area's bottom.
            Assert.Equal(chart.ChartArea.Height - chart.Legend.Height - 6, chart.Legend.Top);
            Press("legend_remove");
            Assert.False(chart.HasLegend);
        }

        [Fact]
        public void Data_labels_are_centred_on_every_series_and_removed()
        {
            var chart = SelectedChart();
            Press("labels_center");
            // Labels are set on every series, not just one.
            Assert.All(Series(chart), s => Assert.Equal(XlDataLabelPosition.xlLabelPositionCenter, s.DataLabels().Position));
            Press("labels_remove");
            Assert.All(Series(chart), s => Assert.False(s.HasDataLabels));
        }

        [Fact]
        public void The_category_axis_title_goes_to_the_right_end_of_the_plot_and_is_removed()
        {
            var chart = SelectedChart();
            Press("axis_title_right");
            var axis = (Excel.Axis)chart.Axes(XlAxisType.xlCategory, XlAxisGroup.xlPrimary);
            Assert.True(axis.HasTitle);
            Assert.True(axis.AxisTitle.Font.Bold);
            // The title's right edge lines up with the plot area's right edge, compared to 3
            // decimal places.
            Assert.Equal(chart.PlotArea.Left + chart.PlotArea.Width - axis.AxisTitle.Width, axis.AxisTitle.Left, 3);
            Press("axis_title_remove");
            Assert.False(axis.HasTitle);
        }

        [Fact]
        public void Font_steps_grow_all_chart_text_and_the_history_keeps_their_sum()
        {
            var chart = SelectedChart();
            // Gives the chart a title so its font is scaled too.
            chart.HasTitle = true;
            Press("font_up");
            Press("font_up");
            // Each press adds 2 points to every text, so after two presses every size asserted
            // here is 4 above the size it started with.
            Assert.Equal(18, chart.ChartTitle.Font.Size);
            Assert.Equal(14, chart.Legend.Font.Size);
            Assert.Equal(13, ((Excel.Axis)chart.Axes(XlAxisType.xlValue)).TickLabels.Font.Size);
            // The history keeps one font_size_all entry under key -1 holding the summed increment,
            // 2 + 2 = 4, rather than two entries.
            Assert.Equal("4", History(chart).FunctionHistory[-1].Attribute("increment").Value);
        }

        [Fact]
        public void Fill_colours_are_copied_from_the_template()
        {
            var chart = SelectedChart();
            Press("copy_fill", "Corporate");
            var series = Series(chart);
            Assert.Equal(new[] { Red, Green }, series.Take(2).Select(s => s.Format.Fill.ForeColor.RGB));
            // The legend stays where the new chart had it, not where the template has it, which
            // shows only the fills were copied.
            Assert.Equal(XlLegendPosition.xlLegendPositionRight, chart.Legend.Position);
            // The copy is recorded under key -2, with the template's folder path in hc-path.
            Assert.EndsWith("Corporate", History(chart).FunctionHistory[-2].Attribute("hc-path").Value);
        }

        [Fact]
        public void An_xml_fragment_is_copied_from_the_template()
        {
            var chart = SelectedChart();
            Press("copy_legend", "Corporate");
            // Only the //c:legend fragment is taken from the template: the legend moves to the
            // top, but the template's title does not come along.
            Assert.Equal(XlLegendPosition.xlLegendPositionTop, chart.Legend.Position);
            Assert.False(chart.HasTitle);
        }

        [Fact]
        public void An_xml_value_is_set_in_the_chart()
        {
            var chart = SelectedChart();
            Press("legend_value");
            // input 'val;l' writes "l" into c:legendPos; in the chart XML schema that value is the
            // left position.
            Assert.Equal(XlLegendPosition.xlLegendPositionLeft, chart.Legend.Position);
        }

        [Fact]
        public void The_save_dialog_writes_the_chart_as_a_user_template()
        {
            var chart = SelectedChart();
            // These two commands give the chart a history before it is saved.
            Press("legend_remove");
            Press("labels_center");
            var shown = new List<string>();
            // The save command shows a modal dialog and Press does not return until it closes. The
            // dialog's message loop runs on this thread, so this WinForms timer's Tick fires
            // during Press and answers it.
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (sender, args) =>
                {
                    // The save dialog gets filled in and accepted, and any other form that opens
                    // is closed, so Press cannot block forever. Every form type seen is recorded
                    // for the assertion below.
                    foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        shown.Add(form.GetType().Name);
                        if (form is AdvancedSaveDialog dialog)
                        {
                            // Typing "Mine" into the simple-target text box names the template
                            // folder under the user content folder.
                            Descendants(Descendants(dialog).OfType<SimpleSelectTarget>().Single()).OfType<TextBox>().Single().Text = "Mine";
                            // Checks the first radio button of the dialog, the size chooser's
                            // first choice.
                            Descendants(dialog).OfType<RadioButton>().First().Checked = true;
                            // This fills the custom label declared by the save module's item
                            // (labelname 'department'), which becomes the first line of
                            // config.xml.
                            Descendants(Descendants(dialog).OfType<CustomLabel>().Single()).OfType<TextBox>().Single().Text = "Finance";
                            Descendants(dialog).OfType<Button>().Single(b => b.Text == "accept").PerformClick();
                        }
                        else form.Close();
                    }
                };
                timer.Start();
                Press("save");
            }

            Assert.Contains("AdvancedSaveDialog", shown);
            string saved = Path.Combine(FileHandling.UserContent, "Mine");
            Assert.True(File.Exists(Path.Combine(saved, "[Content_Types].xml")));
            // Config lines, with CRLF shown as "|": the department label, then size=overwrite with
            // the selected frame's 360 by 216.
            Assert.Equal("department=Finance|size=overwrite|width=360|height=216|",
                File.ReadAllText(Path.Combine(saved, "config.xml")).Replace("\r\n", "|"));
            var info = ChartInfo.ParseString(File.ReadAllText(Path.Combine(saved, "alt.xml")));
            // The saved history holds a single entry, under key 99, and the chart type is that of
            // the column chart it was saved from.
            Assert.Equal(new[] { 99 }, info.FunctionHistory.Keys);
            Assert.Equal(XlChartType.xlColumnClustered, info.ChartTypeEnum);
        }

        [Fact]
        public void A_template_creates_a_chart_applies_to_a_chart_and_does_either()
        {
            Press("create", "Corporate");
            // create leaves the new chart active, which is how the test finds it.
            var created = excel.ActiveChart;
            var frame = (Excel.ChartObject)created.Parent;
            // The frame size comes from the template's config: 400 by 300, not the selected
            // chart's size.
            Assert.Equal(new[] { 400.0, 300.0 }, new[] { frame.Width, frame.Height });
            Assert.Equal(XlChartType.xlBarClustered, created.ChartType);
            // Series names come from data.xml's header row. The title at Left 0 shows the
            // template's stored history was replayed on the new chart.
            Assert.Equal(new[] { "North", "South" }, Series(created).Select(s => s.Name));
            Assert.Equal(new[] { Red, Green }, Series(created).Select(s => s.Format.Fill.ForeColor.RGB));
            Assert.Equal(0, created.ChartTitle.Left);
            Assert.EndsWith("Corporate", History(created).UsedPath);

            var chart = SelectedChart();
            // Applying to the selected chart takes the template's legend, title and width without
            // adding a chart, so the sheet holds 2.
            Press("apply", "Corporate");
            Assert.Equal(XlLegendPosition.xlLegendPositionTop, chart.Legend.Position);
            Assert.Equal("Corporate", chart.ChartTitle.Text);
            Assert.Equal(400.0, ((Excel.ChartObject)chart.Parent).Width);
            Assert.Equal(2, sheet.ChartObjects().Count);

            // With a chart active, create_apply applies and the count stays 2. After ActiveChart
            // is cleared it creates a third.
            Press("create_apply", "Corporate");
            Assert.Equal(2, sheet.ChartObjects().Count);
            excel.ActiveChart = null;
            Press("create_apply", "Corporate");
            Assert.Equal(3, sheet.ChartObjects().Count);
        }

        [Fact]
        public void A_template_whose_data_rows_are_wider_than_the_first_still_fills_the_new_chart()
        {
            // The header now names one series while each row still holds two values.
            File.WriteAllText(Path.Combine(root, "content", "Corporate", "data.xml"), ";North\nQ1;1;2\nQ2;3;4");
            Press("create", "Corporate");
            var series = Series(excel.ActiveChart).Single();
            Assert.Equal("North", series.Name);
            // Only the column the header names is used: the series gets the first value of each
            // row, 1 and 3.
            Assert.Equal(new object[] { 1.0, 3.0 }, series.Values);
        }

        [Fact]
        public void Reapply_puts_the_last_template_back_and_replays_the_history_over_it()
        {
            var chart = SelectedChart();
            Press("apply", "Corporate");
            // A history command recorded after the apply, which reapply must replay.
            Press("labels_remove");
            chart.ChartTitle.Text = "Changed";
            chart.Legend.Position = XlLegendPosition.xlLegendPositionRight;
            // reapply puts back the template last applied, restoring the title and legend changed
            // by hand. It then replays the history, so the data labels stay removed.
            Press("reapply");
            Assert.Equal("Corporate", chart.ChartTitle.Text);
            Assert.Equal(XlLegendPosition.xlLegendPositionTop, chart.Legend.Position);
            Assert.All(Series(chart), s => Assert.False(s.HasDataLabels));
        }

        [Fact]
        public void The_history_in_the_alt_text_is_replayed_after_each_command()
        {
            var chart = SelectedChart();
            var info = new ChartInfo();
            // An entry marked IsRe='1' is one the commands replay.
            info.FunctionHistory[1] = XElement.Parse("<cmd case='legend_pos' val='top,chart,left' IsRe='1'/>");
            ((Excel.ChartObject)chart.Parent).ShapeRange.AlternativeText = info.GetAsXml();
            Press("labels_center");
            Assert.Equal(XlLegendPosition.xlLegendPositionTop, chart.Legend.Position);
            // Running labels_center replayed key 1, moving the legend to the top, and added the
            // command's own entry under key 99.
            Assert.Equal(new[] { 1, 99 }, History(chart).FunctionHistory.Keys.OrderBy(k => k));
        }
    }
}
