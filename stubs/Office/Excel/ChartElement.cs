using Microsoft.Office.Core;

// Part of the chart stand-in (see Chart): what Excel's chart titles, legend and axis titles share
// - a font, and a place that is worked out from the chart's layout until Left or Top is set.
namespace Microsoft.Office.Interop.Excel
{
    public abstract class ChartElement
    {
        private float? _left, _top;

        protected ChartElement(Chart chart, float fontSize, bool bold)
        {
            Chart = chart;
            Font = new ChartFont(fontSize, bold);
        }

        protected Chart Chart { get; private set; }
        public ChartFont Font { get; private set; }
        public bool IncludeInLayout { get; set; } = true;

        /// <summary>
        /// Automatic drops a place set by hand; setting Left or Top makes the position custom.
        /// </summary>
        public XlChartElementPosition Position
        {
            get { return _left == null && _top == null ? XlChartElementPosition.xlChartElementPositionAutomatic : XlChartElementPosition.xlChartElementPositionCustom; }
            set { if (value == XlChartElementPosition.xlChartElementPositionAutomatic) _left = _top = null; }
        }

        public float Left { get { return _left ?? AutoLeft; } set { _left = value; _top = Top; } }
        public float Top { get { return _top ?? AutoTop; } set { _top = value; _left = Left; } }
        public abstract float Width { get; }
        public abstract float Height { get; }
        protected abstract float AutoLeft { get; }
        protected abstract float AutoTop { get; }
    }
}
