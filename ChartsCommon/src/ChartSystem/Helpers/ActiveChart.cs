using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Core;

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

        /// <summary>
        /// The chart the user has selected in the host: Excel's active chart, or the chart of the
        /// first selected shape in PowerPoint and Word. Null when no chart is selected.
        /// </summary>
        public object Get() {
            try {
                var init = _ch.Init;
                switch (init.AppType) {
                    case Enum.AppDefinition.Excel:
                        return init.EApplication.ActiveChart;
                    case Enum.AppDefinition.PowerPoint:
                        return ChartOf(((dynamic)init.PApplication).ActiveWindow.Selection.ShapeRange);
                    default:
                        dynamic selection = ((dynamic)init.WApplication).Selection;
                        return selection.InlineShapes.Count > 0 ? ChartOf(selection.InlineShapes) : ChartOf(selection.ShapeRange);
                }
            } catch {
                // No selection, or a selection that holds no shape.
                return null;
            }
        }

        private static object ChartOf(dynamic shapes) {
            if (shapes.Count < 1) return null;
            dynamic shape = shapes[1];
            return shape.HasChart == MsoTriState.msoTrue ? shape.Chart : null;
        }
    }
}
