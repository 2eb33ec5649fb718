/*
 * Turns off the active chart's legend, sets DlSv to 1 on the current command and adds that command
 * to history.
 */
using ChartsCommon.Classes;

namespace ChartsCommon.ChartSystem.Functions.Legend
{
    public class LegendRemove : ICFunction
    {
        private readonly CHState _state;
        public LegendRemove(CHState state)
        {
            _state = state;
        }
        public void InvokeFun()
        {
            // Without an active chart, nothing is changed or recorded.
            if ( _state.ActiveChart.Chart == null )
                return ;
            _state.ActiveChart.Chart.HasLegend = false;
            _state.Cmd.SetAttributeValue("DlSv", 1);
            _state.AddCommandToHistory(1, _state.Cmd);
        }
    }
}
