/*
 * Wraps a pie chart element whose slices, not its ser elements, serve as series. GetSeries takes
 * only the first ser child and returns one PieSerie per dPt, so colours are set per slice.
 * DPtsToSeries rewrites that ser so its dPts form a run from idx 0 and wraps them in idx order.
 * ColorFix deletes the spPr elements directly under each ser.
 */
using System.Linq;
using System.Xml.Linq;

namespace OpenXMLChart.Helpers.Charts
{
    class PieChart : IChart
    {
        private readonly XElement _xml;

        internal PieChart(XElement xml)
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
                if (name.Equals("ser", System.StringComparison.OrdinalIgnoreCase))
                {
                    return DPtsToSeries(element);
                }
            }
            // With no ser child, the result is an empty array and the XML is not changed.
            return new ISerie[0];
        }

        public void ColorFix()
        {
            var elements = _xml.Elements();
            foreach (var element in elements)
            {
                string name = element.Name.LocalName;
                if (name.Equals("ser", System.StringComparison.OrdinalIgnoreCase))
                {
                    var spelements = element.Elements();
                    foreach (var spelement in spelements)
                    {
                        string spname = spelement.Name.LocalName;
                        if (spname.Equals("spPr", System.StringComparison.OrdinalIgnoreCase))
                        {
                            spelement.Remove();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the ser to hold at least 20 dPt elements, idx 0 up to 19 or the highest idx found,
        /// appended after its other children in index order; missing indexes get a dPt holding only idx.
        /// </summary>
        private ISerie[] DPtsToSeries(XElement sxml)
        {
            // i keeps its value between dPt elements, so a dPt without an idx child takes the slot
            // of the one before it (slot 0 for the first).
            int i = 0;
            // Starts with 20 slots and grows to fit an idx of 20 or more.
            var dPts = new XElement[20];
            var elements = sxml.Elements();
            foreach (var element in elements)
            {
                string name = element.Name.LocalName;
                if (name.Equals("dPt", System.StringComparison.OrdinalIgnoreCase))
                {
                    var spelements = element.Elements();
                    foreach (var spelement in spelements)
                    {
                        string spname = spelement.Name.LocalName;
                        // A missing val attribute or a non-integer value throws here.
                        if (spname.Equals("idx", System.StringComparison.OrdinalIgnoreCase))
                            i = int.Parse(spelement.Attribute("val").Value);
                    }
                    // For example, idx 25 resizes the array to 26 slots, so slots 20 to 24 are
                    // filled with generated dPts below.
                    if (i >= dPts.Length)
                        System.Array.Resize(ref dPts, i + 1);
                    dPts[i] = element;
                }
            }
            // Each slot is moved to the end of ser in idx order: existing dPts are detached and
            // re-added, and gaps get a new c:dPt holding only an idx. If only idx 1 and 3 exist,
            // the ser ends with 20 dPts, idx 0 to 19, with 0, 2 and 4 to 19 new.
            for (i = 0; i < dPts.Count(); i++)
            {
                if (dPts[i] == null)
                {
                    var dPt = new XElement(XName.Get("dPt", "http://schemas.openxmlformats.org/drawingml/2006/chart"));
                    var idx = new XElement(XName.Get("idx", "http://schemas.openxmlformats.org/drawingml/2006/chart"));
                    idx.SetAttributeValue("val", i);
                    dPt.Add(idx);
                    dPts[i] = dPt;
                }
                else
                    dPts[i].Remove();

                sxml.Add(dPts[i]);
            }
            // series[i] wraps the dPt whose idx is i.
            var series = new ISerie[dPts.Count()];
            for (i = 0; i < dPts.Count(); i++)
                series[i] = PieSerie.Serie(dPts[i]);

            return series;
        }
    }
}
