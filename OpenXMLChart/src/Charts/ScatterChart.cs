/*
 * Wraps a scatter chart element, exposing each direct ser child as a LineSerie in document order.
 * Scatter series therefore get the same line and marker colour handling as line charts.
 */
using System.Linq;
using System.Xml.Linq;

namespace OpenXMLChart.Helpers.Charts
{
    class ScatterChart : IChart
    {
        private readonly XElement _xml;

        internal ScatterChart(XElement xml)
        {
            _xml = xml;
        }

        public string ChartType()
        {
            return _xml.Name.LocalName;
        }
        public ISerie[] GetSeries()
        {
            var series = _xml.Elements()
                .Select(xEle => new { xEle, name = xEle.Name.LocalName })
                .Where(x => x.name.Equals("ser", System.StringComparison.OrdinalIgnoreCase))
                .Select(x => LineSerie.Serie(x.xEle)).ToArray();
            return series;
        }
        public void ColorFix()
        {
        }
    }
}
