/*
 * Adapts one bar ser element to ISerie. Its data points are its direct dPt children, and its
 * colour is the fill directly inside its spPr. That colour is read and written through
 * ColorHelper.
 */
using System.Xml.Linq;

namespace OpenXMLChart.Helpers.Charts
{
    class BarSerie : ISerie
    {
        private readonly XElement _xml;

        private BarSerie(XElement xml)
        {
            _xml = xml;
        }

        public static ISerie Serie(XElement xml)
        {
            return new BarSerie(xml);
        }

        public IDataPoint[] GetDataPoints()
        {
            return SerieHelper.GetDataPoints(_xml);
        }

        public IColor GetPrimaryColor()
        {
            return ColorHelper.GetColorSpPr(_xml);
        }
        public void SetPrimaryColor(IColor color)
        {
            ColorHelper.SetColorSpPr(_xml, this, color);
        }
    }
}
