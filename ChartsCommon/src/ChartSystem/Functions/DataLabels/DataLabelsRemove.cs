/*
 * Turns off data labels on every series of the active chart. It then sets the command's "DlSv"
 * attribute to 1 and records the command in the state's history.
 */
using ChartsCommon.Classes;
using Microsoft.VisualBasic;

namespace ChartsCommon.ChartSystem.Functions.DataLabels
{
    public class DataLabelsRemove : ICFunction
    {
        private readonly CHState _state;
        public DataLabelsRemove(CHState state)
        {
            _state = state;
        }
        public void InvokeFun()
        {
            dynamic chart = _state.ActiveChart.Chart;
            // With no chart object, the method returns without setting the attribute or adding
            // history.
            if(chart == null) return;
            dynamic series = chart.SeriesCollection();
            foreach (var ser in series)
            {
                ser.HasDataLabels = false;
            }
            _state.Cmd.SetAttributeValue("DlSv", 1);
            _state.AddCommandToHistory(99, _state.Cmd);
        }
    }
}
