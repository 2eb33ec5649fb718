/*
 * Declares a chart color contract: a color can be rendered as XML, replaced by another color, and
 * hold sub-colors each tagged with a SubColorType. The two enums classify a color's kind and its
 * support level.
 */
using System.Xml.Linq;

namespace OpenXMLChart.Helpers
{
    internal enum ColorType
    {
        Xml,
        Automatic,
        NoFill
    }

    internal enum ColorSupport
    {
        Limited,
        Unlimited
    }

    internal interface IColor
    {
        void ReplaceWith(IColor color);
        XElement GetXml();

        ColorType GetColorType();

        ColorSupport GetColorSupport();

        bool HasSubColors();
        IColor[] GetSubColors();
        void AddSubColor(IColor toAdd);

        void SetSubType(SubColorType subType);
        SubColorType GetSubType();
    }
}
