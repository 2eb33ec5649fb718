/*
 * Wraps a surface chart element whose colour bands serve as series. GetSeries uses the first
 * bandFmts child, or appends an empty one when there is none. It returns one SurfaceSerie per
 * bandFmt. BandFmtsToSeries fills slots 0 to 19 from existing bandFmt elements, creates the rest,
 * and re-appends all of them in idx order.
 */
using System.Linq;
using System.Xml.Linq;

namespace OpenXMLChart.Helpers.Charts
{
    class SurfaceChart : IChart
    {
        private readonly XElement _xml;

        internal SurfaceChart(XElement xml)
        {
            _xml = xml;
        }

        public string ChartType()
        {
            return _xml.Name.LocalName;
        }

        public ISerie[] GetSeries()
        {
            var elements = _xml.Elements();
            foreach (var element in elements)
            {
                string name = element.Name.LocalName;
                if (name.Equals("bandFmts", System.StringComparison.OrdinalIgnoreCase))
                {
                    return BandFmtsToSeries(element);
                }
            }
            // With no bandFmts, an empty c:bandFmts is appended, so all 20 bands are generated
            // from scratch.
            var bandFmts = new XElement(XName.Get("bandFmts", "http://schemas.openxmlformats.org/drawingml/2006/chart"));
            _xml.Add(bandFmts);
            return BandFmtsToSeries(bandFmts);
        }

        private ISerie[] BandFmtsToSeries(XElement sxml)
        {
            // i is not reset per element, so a bandFmt without an idx child takes the previous
            // slot.
            int i = 0;
            // Fixed size: the result always has 20 entries, and an idx of 20 or more throws at the
            // assignment below.
            var bandFmts = new XElement[20];
            var elements = sxml.Elements();
            foreach (var element in elements)
            {
                string name = element.Name.LocalName;
                if (name.Equals("bandFmt", System.StringComparison.OrdinalIgnoreCase))
                {
                    var spelements = element.Elements();
                    foreach (var spelement in spelements)
                    {
                        string spname = spelement.Name.LocalName;
                        if (spname.Equals("idx", System.StringComparison.OrdinalIgnoreCase))
                            i = int.Parse(spelement.Attribute("val").Value);
                    }
                    bandFmts[i] = element;
                }
            }
            // Existing bandFmts are detached and re-appended in idx order, and missing ones are
            // created holding only an idx. For example, a lone bandFmt for idx 2 ends up third of
            // 20.
            for (i = 0; i < bandFmts.Count(); i++)
            {
                if (bandFmts[i] == null)
                {
                    var bandFmt = new XElement(XName.Get("bandFmt", "http://schemas.openxmlformats.org/drawingml/2006/chart"));
                    var idx = new XElement(XName.Get("idx", "http://schemas.openxmlformats.org/drawingml/2006/chart"));
                    idx.SetAttributeValue("val", i);
                    bandFmt.Add(idx);
                    bandFmts[i] = bandFmt;
                }
                else
                    bandFmts[i].Remove();

                sxml.Add(bandFmts[i]);
            }
            var series = new ISerie[bandFmts.Count()];
            for (i = 0; i < bandFmts.Count(); i++)
                series[i] = SurfaceSerie.Serie(bandFmts[i]);

            return series;
        }
        public void ColorFix()
        {
        }
    }
}
