/*
 * Computes the plot area's bounds from fixed margins and the chart's title, legend, tick labels
 * and axis titles, and they are read-only here, unlike Excel, where Left, Top, Width and Height
 * can be set.
 */
using Microsoft.Office.Core;

// Part of the chart stand-in (see Chart): Excel's PlotArea, what is left of the chart area once
// the title, the docked legend, the tick labels and the axis titles that are laid out have their
// room.
namespace Microsoft.Office.Interop.Excel
{
    public class PlotArea
    {
        private const float Margin = 10, TickLabels = 24;
        private readonly Chart _chart;

        public PlotArea(Chart chart)
        {
            _chart = chart;
        }

        private bool Docked(XlLegendPosition position)
        {
            return _chart.HasLegend && _chart.Legend.IncludeInLayout && _chart.Legend.Position == position;
        }

        private float AxisTitleRoom(bool horizontal)
        {
            foreach (Axis axis in _chart.AxisList)
                if (axis.Horizontal == horizontal && axis.HasTitle && axis.AxisTitle.IncludeInLayout)
                    return horizontal ? axis.AxisTitle.Height + 4 : axis.AxisTitle.Width + 4;
            return 0;
        }

        private float Axis { get { return _chart.AxisList.Length > 0 ? TickLabels : 0; } }

        public float Left
        {
            get { return Margin + Axis + AxisTitleRoom(false) + (Docked(XlLegendPosition.xlLegendPositionLeft) ? _chart.Legend.Width + 6 : 0); }
        }

        public float Top
        {
            get
            {
                float top = _chart.HasTitle && _chart.ChartTitle.IncludeInLayout ? _chart.ChartTitle.Top + _chart.ChartTitle.Height + 6 : Margin;
                return top + (Docked(XlLegendPosition.xlLegendPositionTop) ? _chart.Legend.Height + 6 : 0);
            }
        }

        public float Width
        {
            get { return _chart.ChartArea.Width - Left - Margin - (Docked(XlLegendPosition.xlLegendPositionRight) ? _chart.Legend.Width + 6 : 0); }
        }

        public float Height
        {
            get { return _chart.ChartArea.Height - Top - Margin - Axis - AxisTitleRoom(true) - (Docked(XlLegendPosition.xlLegendPositionBottom) ? _chart.Legend.Height + 6 : 0); }
        }
    }
}
