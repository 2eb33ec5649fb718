/*
 * Wraps a bar chart element. The chart type is the element's local name, and each direct ser child
 * becomes a BarSerie, in document order. Children are matched by local name, so namespace and case
 * are ignored.
 */
using System.Linq;
using System.Xml.Linq;

namespace OpenXMLChart.Helpers.Charts
{
    class BarChart : IChart
    {
        private readonly XElement _xml;

        internal BarChart(XElement xml)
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
                .Select(x => BarSerie.Serie(x.xEle)).ToArray();
            return series;
        }
        public void ColorFix()
        {
        }
    }
}
