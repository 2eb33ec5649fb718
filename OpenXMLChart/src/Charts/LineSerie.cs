/*
 * Adapts a line or scatter ser element to ISerie, where the visible colour is split over three
 * fills: the marker's spPr fill, the marker's spPr/ln outline, and the series spPr/ln line.
 * GetPrimaryColor reads all three and picks the one with the strongest explicit colour as the
 * head. It attaches the other two to the head as sub colours, each tagged with its role.
 * SetPrimaryColor first rebuilds that group, which creates any missing marker, spPr, ln or
 * solidFill. It then removes dPt overrides and replaces the old fills role by role.
 */
using System.Linq;
using System.Xml.Linq;

namespace OpenXMLChart.Helpers.Charts
{
    class LineSerie : ISerie
    {
        private readonly XElement _xml;

        private LineSerie(XElement xml)
        {
            _xml = xml;
        }

        public static ISerie Serie(XElement xml)
        {
            return new LineSerie(xml);
        }

        public IDataPoint[] GetDataPoints()
        {
            return SerieHelper.GetDataPoints(_xml);
        }

        public IColor GetPrimaryColor()
        {
            var elements = _xml.Elements();
            // Only the first marker child is used; when there is none, an empty c:marker is
            // appended so the getters below can create spPr and fills inside it.
            var marker = elements.FirstOrDefault(element => element.Name.LocalName.Equals("marker", System.StringComparison.OrdinalIgnoreCase));
            if (marker == null)
            {
                marker = new XElement(XName.Get("marker","http://schemas.openxmlformats.org/drawingml/2006/chart"));
                _xml.Add(marker);
            }

            var colorSub1 = ColorHelper.GetColorSpPr(marker);
            colorSub1.SetSubType(SubColorType.Marker);
            var colorSub2 = ColorHelper.GetColorSpPrLn(marker);
            colorSub2.SetSubType(SubColorType.MarkerLine);

            var color = ColorHelper.GetColorSpPrLn(_xml);
            color.SetSubType(SubColorType.Line);


            // Scores each candidate: +1 for an explicit fill (Xml), -1 for noFill and 0 for the
            // Automatic fill a getter just created. The marker outline is not scored.
            int modColor = 0;
            int modColor2 = 0;

            if (colorSub1.GetColorType() == ColorType.Xml) modColor++;
            else if (colorSub1.GetColorType() == ColorType.NoFill) modColor--;

            if (color.GetColorType() == ColorType.Xml) modColor2++;
            else if (color.GetColorType() == ColorType.NoFill) modColor2--;

            // Ties go to the line. Line solidFill (1) against marker solidFill (1) returns the
            // line. Line noFill (-1) against marker solidFill (1) returns the marker fill.
            // AddSubColor seeds the list with the head, so the result lists all three roles.
            if (modColor2 >= modColor)
            {
                color.AddSubColor(colorSub1);
                color.AddSubColor(colorSub2);
                return color;
            }
            else {
                colorSub1.AddSubColor(color);
                colorSub1.AddSubColor(colorSub2);
                return colorSub1;
            }
        }
        public void SetPrimaryColor(IColor color)
        {
            // Rebuilding the group yields the current fills for all three roles, head included,
            // each tagged with its sub type.
            var oldColor = GetPrimaryColor();
            var oldSubColors = oldColor.GetSubColors();
            var dataPoints = GetDataPoints();
            for (int i = 0; i < dataPoints.Count(); i++) dataPoints[i].Remove();

            // A colour built by GetPrimaryColor carries sub colours. Each one is matched by sub
            // type to the old fill in the same role. A new sub colour whose role is absent is
            // ignored.
            if (color.HasSubColors())
            {
                var newSubColors = color.GetSubColors();
                foreach (var subColor in newSubColors)
                {
                    foreach (var oldSubColor in oldSubColors)
                    {
                        if (subColor.GetSubType() == oldSubColor.GetSubType())
                        {
                            RemoveEffects(oldSubColor);
                            // An old noFill is left in place, so a hidden marker or line stays
                            // hidden; RemoveEffects has already run on it either way.
                            if (oldSubColor.GetColorType() != ColorType.NoFill)
                                oldSubColor.ReplaceWith(subColor);
                            break;
                        }
                    }
                }
            }
            else {
                // A plain colour goes into every role, so one solidFill paints marker, marker
                // outline and line. Color.ReplaceWith keeps a Limited outline unless the new fill
                // is noFill, gradFill or solidFill. A new colour that is neither Xml nor NoFill
                // removes the old fill instead.
                foreach (var oldSubColor in oldSubColors)
                {
                    RemoveEffects(oldSubColor);
                    if (oldSubColor.GetColorType() != ColorType.NoFill)
                        oldSubColor.ReplaceWith(color);
                }
            }
        }

        /// <summary>
        /// Only line and marker-outline roles are touched; other roles return unchanged.
        /// </summary>
        private static void RemoveEffects(IColor oldSubColor)
        {
            if (oldSubColor.GetSubType() == SubColorType.Line || oldSubColor.GetSubType() == SubColorType.MarkerLine)
            {
                // For these roles the colour element sits in an ln, so the parent is that ln and
                // the grandparent its spPr.
                var xml = oldSubColor.GetXml().Parent;
                var xml2 = xml.Parent;
                // Snapshot taken so siblings can be removed while iterating. Fill elements and the
                // ln itself are kept, and everything else in that spPr is removed. For example, an
                // effectLst goes, leaving only fill and outline.
                foreach (var item in xml2.Elements().ToArray())
                {
                    string name = item.Name.LocalName;
                    if (name.Equals("noFill", System.StringComparison.OrdinalIgnoreCase))
                    {

                    }
                    else if (name.Equals("solidFill", System.StringComparison.OrdinalIgnoreCase))
                    {

                    }
                    else if (name.Equals("gradFill", System.StringComparison.OrdinalIgnoreCase))
                    {

                    }
                    else if (name.Equals("blipFill", System.StringComparison.OrdinalIgnoreCase))
                    {
                    }
                    else if (name.Equals("pattFill", System.StringComparison.OrdinalIgnoreCase))
                    {

                    }
                    else
                    {
                        if (item != xml)
                            item.Remove();
                    }
                }
            }
        }
    }
}
