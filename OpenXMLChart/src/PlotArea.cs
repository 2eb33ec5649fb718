/*
 * Turns the direct child elements of a chart plot-area XML element into chart objects, picking a
 * wrapper class for each child by its element name from a fixed table; GetCharts reads the element
 * stored by the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using OpenXMLChart.Helpers.Charts;

namespace OpenXMLChart.Helpers
{
    internal class PlotArea
    {
        /// <summary>
        /// Factory signature that wraps one chart-type element.
        /// </summary>
        private delegate IChart InitChart(XElement xml);

        /// <summary>
        /// Keys are matched against element local names ignoring case, so a child
        /// &lt;c:lineChart&gt; matches "LineChart"; several keys share one wrapper class.
        /// </summary>
        private static readonly Dictionary<string, InitChart> InitCharts = new Dictionary<string, InitChart>(StringComparer.OrdinalIgnoreCase)
		{
            {"BarChart", element => new BarChart(element)},
            {"Bar3DChart", element => new BarChart(element)},
            {"AreaChart", element => new BarChart(element)},
            {"Area3DChart", element => new BarChart(element)},
            {"BubbleChart", element => new BarChart(element)},
            {"Line3DChart", element => new BarChart(element)},
            {"SurfaceChart", element => new SurfaceChart(element)},
            {"Surface3DChart", element => new SurfaceChart(element)},
            {"LineChart", element => new LineChart(element)},
            {"PieChart", element => new PieChart(element)},
            {"Pie3DChart", element => new PieChart(element)},
            {"DoughnutChart", element => new PieChart(element)},
            {"OfPieChart", element => new PieChart(element)},
            {"ScatterChart", element => new ScatterChart(element)},
            {"RadarChart", element => new ScatterChart(element)},
            {"StockChart", element => new ScatterChart(element)}
		};
        private readonly XElement _xml;

        internal PlotArea(XElement xml)
        {
            _xml = xml;
        }

        internal IChart[] GetCharts()
        {
            var xElem = _xml.Elements();

            // Only direct children are examined, namespaces are ignored, and unknown names are
            // skipped, so the result keeps document order and is empty when nothing matches.
            var charts = xElem
                .Select(xEle => new { xEle, name = xEle.Name.LocalName })
                .Where(x => InitCharts.ContainsKey(x.name))
                .Select(x => InitCharts[x.name].Invoke(x.xEle))
                .ToArray();

            return charts.ToArray();
        }
    }
}
