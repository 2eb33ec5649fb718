/*
 * Declares the four chart kinds and a chart contract exposing series and color adjustment.
 */
namespace OpenXMLChart.Helpers
{
    enum ChartType
    {
        Bar,
        Line,
        Pie,
        Scatter
    }

    interface IChart
    {
        string ChartType();
        ISerie[] GetSeries();
        void ColorFix();
    }

}
