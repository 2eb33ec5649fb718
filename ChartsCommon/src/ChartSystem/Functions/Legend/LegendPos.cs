/*
 * Applies a legend command to the active chart. It reads a comma-separated "val" attribute, turns
 * the legend on, docks it to a side, and can then move it flush to an edge of the whole chart area
 * or of the plot area. Finally it records the command in the state's history.
 */
using System;
using ChartsCommon.Classes;
using LegendPosition=Microsoft.Office.Core.XlLegendPosition;

namespace ChartsCommon.ChartSystem.Functions.Legend
{
    public class LegendPos : ICFunction
    {
        readonly CHState _state;

        public LegendPos(CHState state)
        {
            _state = state;
        }

        public void InvokeFun()
        {
            #region Legend visibility
            string tmp = _state.Cmd.Attribute("val") == null ? null : _state.Cmd.Attribute("val").Value;
            // Without a "val" attribute nothing changes and nothing is added to history.
            if (tmp == null) return;
            var args = tmp.Split(',');
            dynamic chart;
            chart = _state.ActiveChart.Chart;
            // When "IsRe" is "1" and the chart has no legend, the command leaves the legend
            // hidden.
            if (_state.Cmd.Attribute("IsRe") != null && _state.Cmd.Attribute("IsRe").Value == "1" && !chart.HasLegend) return;
            chart.HasLegend = true;
            #endregion

            var legend = chart.Legend;
            legend.IncludeInLayout = true;
            switch (args[0])
            {
                case "top":
                    legend.Position = LegendPosition.xlLegendPositionTop;
                    break;
                case "bottom":
                    legend.Position = LegendPosition.xlLegendPositionBottom;
                    break;
                case "left":
                    legend.Position = LegendPosition.xlLegendPositionLeft;
                    break;
                default:
                    legend.Position = LegendPosition.xlLegendPositionRight;
                    break;
            }
            // Any second part other than "chart" aligns against the plot area instead.
            bool isGraph = args[1] == "chart";

            #region position relative to
            switch (args[2])
            {
                case "left":
                    legend.Left = isGraph ? 0 : chart.PlotArea.Left;
                    break;
                case "right":
                    // Example: chart area width 400 and legend width 80 give Left 320, so the
                    // legend's right edge meets the chart's edge.
                    legend.Left = isGraph ? (chart.ChartArea.Width - legend.Width) : (chart.PlotArea.Left + chart.PlotArea.Width - legend.Width);
                    break;
                case "top":
                    legend.Top = isGraph ? 0 : chart.PlotArea.Top;
                    break;
                case "bottom":
                    legend.Top = isGraph ? (chart.ChartArea.Height - legend.Height) : (chart.PlotArea.Top + chart.PlotArea.Height - legend.Height);
                    break;
                default:
                    break;
            }
            #endregion

            // Reached only when the legend was actually shown and positioned.
            _state.AddCommandToHistory(1, _state.Cmd); 
        }
    }
}
