// Part of the chart stand-in (see Chart): Excel's ChartArea, the whole of the chart's frame.
namespace Microsoft.Office.Interop.Excel
{
    public class ChartArea
    {
        private readonly Chart _chart;

        public ChartArea(Chart chart)
        {
            _chart = chart;
        }

        public float Width { get { return (float)_chart.Parent.Width; } }
        public float Height { get { return (float)_chart.Parent.Height; } }
    }
}
