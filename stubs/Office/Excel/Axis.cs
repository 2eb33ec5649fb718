using Microsoft.Office.Core;

// Part of the chart stand-in (see Chart): Excel's Axis. The category axis runs along the bottom
// and the value axis up the left side, the other way round on bar charts.
namespace Microsoft.Office.Interop.Excel
{
    public class Axis
    {
        private readonly Chart _chart;

        public Axis(Chart chart, XlAxisType type)
        {
            _chart = chart;
            Type = type;
            AxisTitle = new AxisTitle(chart, this);
        }

        public XlAxisType Type { get; private set; }
        public bool HasTitle { get; set; }
        public AxisTitle AxisTitle { get; private set; }
        public TickLabels TickLabels { get; } = new TickLabels();
        internal bool Horizontal { get { return (Type == XlAxisType.xlCategory) != _chart.IsBar; } }
    }
}
