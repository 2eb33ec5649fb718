/*
 * Declares a series that yields its data points and gets or sets its primary color.
 */
namespace OpenXMLChart.Helpers
{
    internal interface ISerie
    {
        IDataPoint[] GetDataPoints();

        IColor GetPrimaryColor();
        void SetPrimaryColor(IColor color);
    }
}
