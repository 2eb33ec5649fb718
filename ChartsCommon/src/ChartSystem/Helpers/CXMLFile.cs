using ChartsCommon.Classes;
using CommonLib;

namespace ChartsCommon.ChartSystem.Helpers
{
    public static class CXMLFile
    {
        /// <summary>
        /// Static method used to do setup for chart extraction, to avoid repeating the code
        /// in multiple classes
        /// </summary>
        /// <returns>
        /// Returns True if unable to proceed, since something went wrong.
        /// Logs all errors.
        /// </returns>
        public static bool Setup(CHState state)
        {
            // True means the caller must stop. Allocate is reached only when both an active chart
            // and an input attribute are present, and each failure is logged first.
            if (state.ActiveChart == null)
            {
                Log.Append(LogLevel.Info, "No active chart selected, skipped copy fill case");
                return true;
            }

            if (state.Cmd.Attribute("input") == null)
            {
                Log.Append(LogLevel.Warning, "No input defined for copy fill case");
                return true;
            }

            state.ActiveChart.Allocate();
            return false;
        }
    }
}
