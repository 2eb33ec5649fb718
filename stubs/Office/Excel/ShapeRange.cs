// Part of the chart stand-in (see Chart): Excel's ShapeRange of a chart's frame, which carries the
// frame's alternative text.
namespace Microsoft.Office.Interop.Excel
{
    public class ShapeRange
    {
        private readonly ChartObject _chartObject;

        internal ShapeRange(ChartObject chartObject)
        {
            _chartObject = chartObject;
        }

        public string AlternativeText { get { return _chartObject.AlternativeText; } set { _chartObject.AlternativeText = value; } }
    }
}
