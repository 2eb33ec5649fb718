using ChartsCommon.ChartSystem.Helpers;
using ChartsCommon.RentaVan;

namespace ChartsCommon.Classes
{
    public partial class CallDirector
    {
        /// <summary>
        /// A control that needs a chart is on only while the host has a chart selected; any other
        /// control is always on.
        /// </summary>
        public bool ChartSelected(bool needsChart)
        {
            return !needsChart || new ActiveChart(new CcCaseHandling(_init)).Get() != null;
        }
    }
}
