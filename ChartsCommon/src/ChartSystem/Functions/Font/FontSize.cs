/*
 * Applies a chart-wide font size change taken from the current command's increment attribute.
 * InvokeFun dispatches to All, which gathers the fonts of the active chart's title, series data
 * labels, axis titles, tick labels and legend. It resizes text-frame shapes directly, then shifts
 * every gathered font by the increment and records the command in the state's history.
 */
using Microsoft.Office.Core;
using System.Collections.Generic;
using System.Linq;
using ChartsCommon.Classes;
using ChartsCommon.Enum;
using CommonLib.Xml;
using ChartsCommon.Converter;
using System;

namespace ChartsCommon.ChartSystem.Functions.Font
{
    public class FontSize : ICFunction
    {
        private readonly CHState _state;
        private readonly FontItem _fontItem;

        public FontSize(CHState state, FontItem fontItem)
        {
            _state = state;
            _fontItem = fontItem;
        }

        public void InvokeFun()
        {
            // Small refreshes skip the resize entirely, so no history entry is added either.
            if (_state.IsRefresh == RefreshType.Small)
                return;
            // Only FontItem.All has a case; any other value leaves the chart untouched.
            switch (_fontItem)
            {
                case FontItem.All:
                    All();
                    break;
            }
        }

        public void All()
        {
            string increment = (_state.Cmd.Attribute("increment") == null) ? null : _state.Cmd.Attribute("increment").Value;
            // A command without an increment attribute does nothing.
            if (increment == null)
                return;
            float incrementInt;
            // The increment is signed: "-2" takes a 12 pt font to 10 pt.
            if (!FloatConverter.TryParse(increment, out incrementInt))
            {
                CommonLib.Log.Append(Verbosity.Error, "Argument for font increase/decrease was not an integer");
                return;
            }
            dynamic chart = _state.ActiveChart.Chart;
            if (chart == null)
                return;
            List<object[]> fonts = new List<object[]>();
            if (chart.HasTitle)
                fonts.Add(new object[] { chart.ChartTitle, chart.ChartTitle.Font });
            foreach (dynamic series in chart.SeriesCollection())
            {
                if (series.HasDataLabels)
                {
                    dynamic dataLabels = series.DataLabels();
                    fonts.Add(new object[]{dataLabels, 
                    dataLabels.Font});
                }
            }
            // If enumerating axes throws, the remaining axes are skipped, while fonts gathered so
            // far stay in the list.
            try
            {
                foreach (dynamic axis in chart.Axes())
                {
                    if (axis.HasTitle)
                        fonts.Add(new object[] { axis.AxisTitle, axis.AxisTitle.Font });
                    fonts.Add(new object[] { axis.TickLabels, axis.TickLabels.Font });
                }
            }
            catch
            {
            }
            if (chart.HasLegend)
                fonts.Add(new object[] { chart.Legend, chart.Legend.Font });
            if (chart.Shapes.Count > 0)
            {
                foreach (dynamic shape in chart.Shapes)
                {
                    // Each shape is guarded separately, so one failing shape does not stop the
                    // others.
                    try
                    {
                        if (shape.HasTextFrame == MsoTriState.msoTrue)
                        {
                            dynamic shapeFont = shape.TextFrame2.TextRange.Font;
                            shapeFont.Size += incrementInt;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            // Queued sizes change only after collection ends; an exception here leaves earlier
            // fonts resized and no history entry.
            foreach (object[] font in fonts)
            {
                dynamic d = font[1];
                d.Size += incrementInt;
            }
            // History stores the parsed increment, not the raw attribute text.
            _state.AddCommandToHistory(-1, _state.Cmd, incrementInt);
        }
    }
}
