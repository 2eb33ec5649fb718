/*
 * Finds or creates the fill that colours a chart element, and replaces it. GetColorSpPr reads the
 * fill directly in spPr, and GetColorSpPrLn the fill inside spPr/ln. When neither finds a fill, it
 * creates the missing c:spPr, a:ln and an empty a:solidFill, typed Automatic, so reading can
 * change the XML. SetColorSpPr clears dPt overrides and other spPr content, then replaces the
 * primary fill.
 */
using System.Linq;
using System.Xml.Linq;

namespace OpenXMLChart.Helpers
{
    class ColorHelper
    {
        /// <summary>
        /// Only the first spPr child is searched, and among its children the last recognised fill
        /// wins. For example, noFill followed by solidFill yields the solidFill as Xml. Every fill
        /// found here is Unlimited.
        /// </summary>
        internal static IColor GetColorSpPr(XElement xml)
        {
            var firstElements = xml.Elements();
            IColor iColor = null;
            XElement spPr = null;
            foreach (var firstElement in firstElements)
            {
                string firstName = firstElement.Name.LocalName;
                if (firstName.Equals("spPr", System.StringComparison.OrdinalIgnoreCase))
                {
                    spPr = firstElement;
                    var secondElements = spPr.Elements();
                    foreach (var secondElement in secondElements)
                    {
                        string secondName = secondElement.Name.LocalName;
                        if (secondName.Equals("noFill", System.StringComparison.OrdinalIgnoreCase))
                            iColor = Color.GetColor(secondElement, ColorType.NoFill, ColorSupport.Unlimited);
                        else if (secondName.Equals("solidFill", System.StringComparison.OrdinalIgnoreCase))
                            iColor = Color.GetColor(secondElement, ColorType.Xml, ColorSupport.Unlimited);
                        else if (secondName.Equals("gradFill", System.StringComparison.OrdinalIgnoreCase))
                            iColor = Color.GetColor(secondElement, ColorType.Xml, ColorSupport.Unlimited);
                        else if (secondName.Equals("blipFill", System.StringComparison.OrdinalIgnoreCase))
                            iColor = Color.GetColor(secondElement, ColorType.Xml, ColorSupport.Unlimited);
                        else if (secondName.Equals("pattFill", System.StringComparison.OrdinalIgnoreCase))
                            iColor = Color.GetColor(secondElement, ColorType.Xml, ColorSupport.Unlimited);
                    }
                    break;
                }
            }
            // An existing spPr without a fill gets the empty solidFill as its first child;
            // otherwise a new spPr is appended to xml first.
            if (iColor == null)
            {
                if (spPr == null)
                {
                    spPr = new XElement(XName.Get("spPr", "http://schemas.openxmlformats.org/drawingml/2006/chart"));
                    xml.Add(spPr);
                }
                var solidFill = new XElement(XName.Get("solidFill", "http://schemas.openxmlformats.org/drawingml/2006/main"));
                spPr.AddFirst(solidFill);
                return Color.GetColor(solidFill, ColorType.Automatic, ColorSupport.Unlimited);
            }
            else
                return iColor;
        }

        /// <summary>
        /// Every spPr child is searched, and within each only its first ln. Only noFill, solidFill
        /// and gradFill count, and the last one found wins. Results are Limited, which
        /// Color.ReplaceWith uses to restrict what is written into an outline.
        /// </summary>
        public static IColor GetColorSpPrLn(XElement xml)
        {
            var firstElements = xml.Elements();
            IColor iColor = null;
            XElement spPr = null;
            XElement ln = null;
            foreach (var firstElement in firstElements)
            {
                string firstName = firstElement.Name.LocalName;
                if (firstName.Equals("spPr", System.StringComparison.OrdinalIgnoreCase))
                {
                    spPr = firstElement;
                    var secondElements = spPr.Elements();
                    foreach (var secondElement in secondElements)
                    {
                        string secondName = secondElement.Name.LocalName;
                        if (secondName.Equals("ln", System.StringComparison.OrdinalIgnoreCase))
                        {
                            ln = secondElement;
                            var thirdElements = secondElement.Elements();
                            foreach (var thirdElement in thirdElements)
                            {
                                string thirdName = thirdElement.Name.LocalName;
                                if (thirdName.Equals("noFill", System.StringComparison.OrdinalIgnoreCase))
                                    iColor = Color.GetColor(thirdElement, ColorType.NoFill, ColorSupport.Limited);
                                else if (thirdName.Equals("solidFill", System.StringComparison.OrdinalIgnoreCase))
                                {
                                    // A solidFill with any descendant alpha whose val is exactly
                                    // "0" is fully transparent, so it is typed NoFill and scored
                                    // like one by the series getters.
                                    var test = thirdElement.Descendants().Where(x => x.Name.LocalName.Equals("alpha", System.StringComparison.OrdinalIgnoreCase) && x.Attribute("val") != null && x.Attribute("val").Value == "0");
                                    if (!test.Any())//dont add totaly hidden
                                        iColor = Color.GetColor(thirdElement, ColorType.Xml, ColorSupport.Limited);
                                    else
                                        iColor = Color.GetColor(thirdElement, ColorType.NoFill, ColorSupport.Limited);
                                }
                                else if (thirdName.Equals("gradFill", System.StringComparison.OrdinalIgnoreCase))
                                    iColor = Color.GetColor(thirdElement, ColorType.Xml, ColorSupport.Limited);
                            }
                            break;
                        }
                    }
                }
            }
            // Missing pieces are created in order: spPr appended to xml, ln appended to spPr, then
            // an empty solidFill placed first in ln.
            if (iColor == null)
            {
                if (spPr == null)
                {
                    spPr = new XElement(XName.Get("spPr", "http://schemas.openxmlformats.org/drawingml/2006/chart"));
                    xml.Add(spPr);
                }
                if (ln == null)
                {
                    ln = new XElement(XName.Get("ln", "http://schemas.openxmlformats.org/drawingml/2006/main"));
                    spPr.Add(ln);
                }
                var solidFill = new XElement(XName.Get("solidFill", "http://schemas.openxmlformats.org/drawingml/2006/main"));
                ln.AddFirst(solidFill);
                return Color.GetColor(solidFill, ColorType.Automatic, ColorSupport.Limited);
            }
            else
                return iColor;
        }

        /// <summary>
        /// Order matters. dPt overrides go first. GetPrimaryColor then runs and may create spPr and
        /// a solidFill, so spPrXml is the fill that will be replaced.
        /// </summary>
        internal static void SetColorSpPr(XElement xml, ISerie serie, IColor color)
        {
            var dPts = serie.GetDataPoints();
            for (int i = 0; i < dPts.Count(); i++) dPts[i].Remove();

            var spPrColor = serie.GetPrimaryColor();
            var spPrXml = spPrColor.GetXml();
            // In each spPr child, every element but that fill is removed, except an ln whose first
            // child is noFill, so a hidden outline stays hidden. For example, solidFill, ln with
            // solidFill, and effectLst leave only the solidFill.
            var firstElements = xml.Elements();
            foreach (var firstElement in firstElements)
            {
                string firstName = firstElement.Name.LocalName;
                if (firstName.Equals("spPr", System.StringComparison.OrdinalIgnoreCase))
                {
                    // Snapshot taken so children can be removed during the loop.
                    var secondElements = firstElement.Elements().ToArray();
                    for (int i = 0; i < secondElements.Count(); i++)
                    {
                        if (secondElements[i] != spPrXml)
                        {
                            if (secondElements[i].Name.LocalName.Equals("ln", System.StringComparison.OrdinalIgnoreCase))
                            {
                                var thirdElement = secondElements[i].Elements().FirstOrDefault();
                                if (thirdElement == null || !thirdElement.Name.LocalName.Equals("noFill", System.StringComparison.OrdinalIgnoreCase))
                                    secondElements[i].Remove();
                            }
                            else
                            {
                                secondElements[i].Remove();
                            }
                        }
                    }
                }
            }
            // Done last, while the old fill is still attached; an Automatic new colour removes it
            // instead of replacing it.
            spPrColor.ReplaceWith(color);
        }
    }
}
