/*
 * Adapts one pie slice, a dPt element, to ISerie. It reports no data points, so SetColorSpPr
 * removes nothing before recolouring. Its colour is the fill in the dPt's own spPr.
 */
using System.Xml.Linq;

namespace OpenXMLChart.Helpers.Charts
{
    class PieSerie : ISerie
    {
        private readonly XElement _xml;

        private PieSerie(XElement xml)
        {
            _xml = xml;
        }

        public static ISerie Serie(XElement xml)
        {
            return new PieSerie(xml);
        }

        public IDataPoint[] GetDataPoints()
        {
            return new IDataPoint[0];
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
