/*
 * Holds one fill element from a chart's XML, its kind (explicit, noFill or automatic) and whether
 * its slot takes any fill (Unlimited) or only some (Limited). ReplaceWith swaps the held element
 * in the tree for another colour's element. Sub colours and a sub type let one Color head a group
 * of related fills, as LineSerie builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace OpenXMLChart.Helpers
{
    class Color : IColor
    {
        /// <summary>
        /// The fill element itself, such as a solidFill, not its spPr or ln parent.
        /// </summary>
        private readonly XElement _xml;
        private readonly ColorType _colorType;
        private readonly ColorSupport _colorSupport;

        /// <summary>
        /// Null until the first AddSubColor; HasSubColors tests only this field.
        /// </summary>
        private IList<IColor> _subColors;
        private SubColorType _subColorType = SubColorType.None;

        private Color(XElement xml, ColorType colorType, ColorSupport colorSupport)
        {
            _xml = xml;
            _colorType = colorType;
            _colorSupport = colorSupport;
        }

        internal static IColor GetColor(XElement xml, ColorType colorType, ColorSupport colorSupport)
        {
            return new Color(xml, colorType, colorSupport);
        }

        /// <summary>
        /// After a swap or removal, _xml still refers to the old element, which is now detached.
        /// </summary>
        public void ReplaceWith(IColor color)
        {
            ColorSupport cSupport = color.GetColorSupport();
            ColorType cType = color.GetColorType();
            // Only explicit and noFill colours are copied. An Automatic source removes this fill
            // element instead, leaving its parent without a fill.
            if (cType == ColorType.Xml || cType == ColorType.NoFill)
            {
                ColorSupport support = GetColorSupport();
                XElement toAdd = color.GetXml();
                // Otherwise the new colour is Unlimited and this one Limited; only noFill,
                // gradFill and solidFill are taken, anything else leaves this fill as it was.
                if (support == ColorSupport.Unlimited || support == cSupport)
                {
                    _xml.ReplaceWith(toAdd);
                }
                else
                {
                    //limited support
                    bool flag = false;
                    var name = toAdd.Name.LocalName;
                    if (name.Equals("noFill", System.StringComparison.OrdinalIgnoreCase)) flag = true;
                    else if (name.Equals("gradFill", System.StringComparison.OrdinalIgnoreCase)) flag = true;
                    else if (name.Equals("solidFill", System.StringComparison.OrdinalIgnoreCase)) flag = true;

                    if (flag)
                    {
                        _xml.ReplaceWith(toAdd); //limited supported
                    }
                    else
                    {
                        //not supported
                    }
                }
            }
            else
            {
                _xml.Remove();
            }
        }

        public XElement GetXml()
        {
            return _xml;
        }

        public ColorType GetColorType()
        {
            return _colorType;
        }

        public ColorSupport GetColorSupport()
        {
            return _colorSupport;
        }

        public bool HasSubColors()
        {
            return _subColors == null ? false : true;
        }
        public IColor[] GetSubColors()
        {
            return _subColors == null ? new IColor[0] : _subColors.ToArray();
        }
        /// <summary>
        /// The first call seeds the list with this object, so GetSubColors returns the head and
        /// then the added colours in call order, e.g. line, marker, marker outline.
        /// </summary>
        public void AddSubColor(IColor toAdd)
        {
            if (_subColors == null)
            {
                _subColors = new List<IColor> { this };
            }
            _subColors.Add(toAdd);
        }

        public void SetSubType(SubColorType subType)
        {
            _subColorType = subType;
        }

        public SubColorType GetSubType()
        {
            return _subColorType;
        }
    }
}
