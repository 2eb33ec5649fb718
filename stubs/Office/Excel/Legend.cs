/*
 * Sizes the legend by estimate, 0.55 of the font size per character of each series name plus 20
 * per entry, rather than from measured text as Office does, so Width and Height only approximate
 * Excel's.
 */
using System.Linq;
using Microsoft.Office.Core;

// Part of the chart stand-in (see Chart): Excel's Legend, docked on one side of the chart (its
// place follows the dock unless set by hand); one entry per series.
namespace Microsoft.Office.Interop.Excel
{
    public class Legend : ChartElement
    {
        private XlLegendPosition _position = XlLegendPosition.xlLegendPositionRight;

        public Legend(Chart chart) : base(chart, 10, false)
        {
        }

        /// <summary>
        /// Docking the legend drops a place set by hand, as Office does.
        /// </summary>
        public new XlLegendPosition Position
        {
            get { return _position; }
            set
            {
                _position = value;
                base.Position = XlChartElementPosition.xlChartElementPositionAutomatic;
            }
        }

        internal bool Vertical { get { return _position == XlLegendPosition.xlLegendPositionLeft || _position == XlLegendPosition.xlLegendPositionRight; } }
        private float Entry(string name) { return name.Length * Font.Size * 0.55f + 20; }

        public override float Width
        {
            get
            {
                var names = Chart.SeriesCollection().Cast<Series>().Select(s => s.Name).DefaultIfEmpty("").ToList();
                return (Vertical ? names.Max(n => Entry(n)) : names.Sum(n => Entry(n))) + 8;
            }
        }

        public override float Height
        {
            get { return (Vertical ? System.Math.Max(1, Chart.SeriesCollection().Count) : 1) * Font.Size * 1.4f + 8; }
        }

        protected override float AutoLeft
        {
            get
            {
                switch (_position)
                {
                    case XlLegendPosition.xlLegendPositionLeft: return 6;
                    case XlLegendPosition.xlLegendPositionRight: return Chart.ChartArea.Width - Width - 6;
                    default: return (Chart.ChartArea.Width - Width) / 2;
                }
            }
        }

        protected override float AutoTop
        {
            get
            {
                switch (_position)
                {
                    case XlLegendPosition.xlLegendPositionTop: return Chart.HasTitle ? Chart.ChartTitle.Top + Chart.ChartTitle.Height + 4 : 6;
                    case XlLegendPosition.xlLegendPositionBottom: return Chart.ChartArea.Height - Height - 6;
                    default: return (Chart.ChartArea.Height - Height) / 2;
                }
            }
        }
    }
}
