using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Core;

using ChartsCommon.ChartSystem.Formatting;

using ChartsCommon.RentaVan;

namespace ChartsCommon.ChartSystem.Helpers {
    /// <summary>
    /// Helper for working with the active chart
    /// </summary>
    public class ActiveChart {
        /// <summary>
        /// Set once by the constructor and never replaced afterwards.
        /// </summary>
        private readonly CcCaseHandling _ch;

        /// <summary>
        /// The caller supplies case handling; it is stored as given.
        /// </summary>
        public ActiveChart(CcCaseHandling ch) {
            _ch = ch;
        }
    }
}
