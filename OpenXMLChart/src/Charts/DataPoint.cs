/*
 * Wraps one dPt element handed out by SerieHelper.GetDataPoints. The serie colour setters call
 * Remove on each wrapper, so per-point formatting is dropped before the series fill is replaced.
 */
using System;
using System.Xml.Linq;

namespace OpenXMLChart.Helpers.Charts
{
    class DataPoint : IDataPoint
    {
        private readonly XElement _xml;

        private DataPoint(XElement xml)
        {
            _xml = xml;
        }

        internal static IDataPoint GetDataPoint(XElement xml)
        {
            return new DataPoint(xml);
        }

        public IColor GetPrimaryColor(IColor color)
        {
            throw new NotImplementedException("DataPoint GetPrimaryColor");
        }
        public void SetPrimaryColor()
        {
            throw new NotImplementedException("DataPoint SetPrimaryColor");
        }

        /// <summary>
        /// Detaches the dPt from its ser; XLinq throws if the element has already been removed.
        /// </summary>
        public void Remove()
        {
            _xml.Remove();
        }
    }
}
