using System.IO;
using System.Xml.Linq;
using System.Xml.XPath;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;

using ChartsCommon.ChartSystem;
using ChartsCommon.ChartSystem.Chart;
using ChartsCommon.ChartSystem.Helpers;
using ChartsCommon.Classes;
using ChartsCommon.Constants;
using ChartsCommon.Enum;
using ChartsCommon.RentaVan;

using CommonLib;

using OpenXMLChart = OpenXMLChart.OXChart;

namespace ChartsCommon.ChartSystem.Functions.Template  {
    /// <summary>
    /// Create a new template or apply an existing template
    /// </summary>
    public partial class CreateOrApply : ICFunction {
        private const float DefaultWidth = 360, DefaultHeight = 216;

        /// <summary>
        /// "create" makes a new chart in the host from the template, "apply" puts the template on
        /// the selected chart, "create_apply" applies when a chart is selected and creates
        /// otherwise. The template is a folder (the work directory by default, see InputWorker)
        /// that is packed into a chart template for the host to apply. Its config.xml may give the
        /// chart's size, its data.xml a new chart's data and its alt.xml the history the chart
        /// takes on.
        /// </summary>
        public void InvokeFun() {
            var use = _state.Cmd.Attribute("case").Value.ToLower();
            var exists = _state.ActiveChart.Chart != null;
            var create = use == "create" || (use == "create_apply" && !exists);
            if (!create && !exists) {
                Log.Append(LogLevel.Info, "No active chart selected, skipped apply case");
                return;
            }

            var path = InputWorker.ConvertCmdInputToTemplatePath(_state);
            var isWork = path == "@work";
            if (isWork) {
                if (!exists) return;
                // The work directory holds the selected chart's own parts, edited by the cases before.
                _state.ActiveChart.Allocate();
                path = _state.ActiveChart.WorkDir;
            }
            isWork = isWork || path == _state.ActiveChart.WorkDir;

            var crtx = Path.Combine(_state.TempFolderPath, "apply.crtx");
            TemplatePacker.Pack(path, crtx);
            var size = new Config(path).GetSizeTuple();
            var altPath = Path.Combine(path, CPath.AltText);
            var info = File.Exists(altPath) ? ChartInfo.ParseString(File.ReadAllText(altPath)) : null;

            dynamic chart;
            if (create) {
                var type = info != null && info.TypeSet ? info.ChartTypeEnum : XlChartType.xlColumnClustered;
                chart = NewChart(type, size == null ? DefaultWidth : size.Item2, size == null ? DefaultHeight : size.Item3);
                var dataPath = Path.Combine(path, CPath.Data);
                if (File.Exists(dataPath)) Helpers.ChartData.HandleData(chart, File.ReadAllText(dataPath));
                _state.ActiveChart = new ExistingChart(chart, _state.ActiveChart.WorkDir, _state.ActiveChart.TempDir);
                _state.ChartInfo = new ChartInfo();
            } else {
                chart = _state.ActiveChart.Chart;
                if (size != null && size.Item1 == SizeType.OverWrite) {
                    chart.Parent.Width = size.Item2;
                    chart.Parent.Height = size.Item3;
                }
            }
            chart.ApplyChartTemplate(crtx);
            File.Delete(crtx);

            if (isWork) return;
            // The chart takes on the template's history, replayed by PostLaunch, and remembers the
            // template for reapply.
            if (info != null) _state.ChartInfo.FunctionHistory = info.FunctionHistory;
            _state.ChartInfo.UsedPath = path;
        }

        /// <summary>
        /// Adds a chart to the host's active sheet, slide or document.
        /// </summary>
        private static object NewChart(XlChartType type, float width, float height) {
            var init = Init.Get;
            switch (init.AppType) {
                case AppDefinition.Excel:
                    dynamic sheet = init.EApplication.ActiveSheet;
                    dynamic chartObject = sheet.ChartObjects().Add(0, 0, width, height);
                    chartObject.Chart.ChartType = type;
                    chartObject.Activate();
                    return chartObject.Chart;
                case AppDefinition.PowerPoint:
                    dynamic slide = ((dynamic)init.PApplication).ActiveWindow.View.Slide;
                    return slide.Shapes.AddChart(type, 0, 0, width, height).Chart;
                default:
                    dynamic selection = ((dynamic)init.WApplication).Selection;
                    dynamic inline = selection.InlineShapes.AddChart(type, selection.Range);
                    inline.Width = width;
                    inline.Height = height;
                    return inline.Chart;
            }
        }
    }
}
