/*
 * Declares a data point that exposes a primary color and can be removed.
 */
namespace OpenXMLChart.Helpers
{
    internal interface IDataPoint
    {
        IColor GetPrimaryColor(IColor color);
        void SetPrimaryColor();

        void Remove();
    }
}
