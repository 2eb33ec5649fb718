/*
 * Adapts one bandFmt to ISerie, where a band's colour may sit in the spPr fill or in the spPr/ln
 * outline. Both colour methods score the two fills and act on the higher one, with the fill
 * winning ties.
 */
using System.Xml.Linq;

namespace OpenXMLChart.Helpers.Charts
{
    class SurfaceSerie : ISerie
    {
        private readonly XElement _xml;

        private SurfaceSerie(XElement xml)
        {
            _xml = xml;
        }

        public static ISerie Serie(XElement xml)
        {
            return new SurfaceSerie(xml);
        }

        public IDataPoint[] GetDataPoints()
        {
            return SerieHelper.GetDataPoints(_xml);
        }

        public IColor GetPrimaryColor()
        {
            //surface colors ar a combination
            var color = ColorHelper.GetColorSpPr(_xml);
            var color2 = ColorHelper.GetColorSpPrLn(_xml);

            // Scores are +1 for an explicit fill, -1 for noFill and 0 for automatic. For example,
            // spPr noFill (-1) with ln solidFill (+1) returns the outline.
            int modColor = 0;
            int modColor2 = 0;

            if (color.GetColorType() == ColorType.Xml) modColor++;
            else if (color.GetColorType() == ColorType.NoFill) modColor--;

            if (color2.GetColorType() == ColorType.Xml) modColor2++;
            else if (color2.GetColorType() == ColorType.NoFill) modColor2--;

            if (modColor >= modColor2)
                return color;
            else
                return color2;
        }
        public void SetPrimaryColor(IColor color)
        {
            // Both getters insert an empty solidFill wherever no fill was found, so the XML can
            // change even before the replace.
            var spPr = ColorHelper.GetColorSpPr(_xml);
            var ln = ColorHelper.GetColorSpPrLn(_xml);

            int modColor1 = 0;
            int modColor2 = 0;

            if (spPr.GetColorType() == ColorType.Xml) modColor1++;
            else if (spPr.GetColorType() == ColorType.NoFill) modColor1--;

            if (ln.GetColorType() == ColorType.Xml) modColor2++;
            else if (ln.GetColorType() == ColorType.NoFill) modColor2--;

            if (modColor1 >= modColor2)
            {
                // When the fill wins, the outline's fill element is removed, leaving its ln
                // without a fill, and the spPr fill takes the new colour.
                ln.GetXml().Remove(); //just remove
                spPr.ReplaceWith(color);
            }
            else
                ln.ReplaceWith(color);
        }
    }
}
