/*
 * Lists the sub-color kinds an IColor can be tagged with through SetSubType.
 */
namespace OpenXMLChart.Helpers
{
    internal enum SubColorType
    {
        Marker,
        Line,
        MarkerLine,
        None
    }
}
