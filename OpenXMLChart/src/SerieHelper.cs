/*
 * Wraps each direct dPt child of a series element in a DataPoint, matched by local name ignoring
 * case, in document order; no dPt gives an empty array.
 */
using OpenXMLChart.Helpers.Charts;
using System.Linq;
using System.Xml.Linq;

namespace OpenXMLChart.Helpers
{
    class SerieHelper
    {
        internal static IDataPoint[] GetDataPoints(XElement xml)
        {
            var dPts = xml.Elements()
                .Select(xEle => new { xEle, name = xEle.Name.LocalName })
                .Where(x => x.name.Equals("dPt", System.StringComparison.OrdinalIgnoreCase))
                .Select(x => DataPoint.GetDataPoint(x.xEle)).ToArray();
            return dPts;
        }
    }
}
