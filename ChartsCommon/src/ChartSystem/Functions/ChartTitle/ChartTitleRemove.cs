/*
 * Hides the active chart's title and records the current command in history.
 */
namespace ChartsCommon.ChartSystem.Functions.ChartTitle
{
    public class ChartTitleRemove : ICFunction
    {
        private readonly Classes.CHState _state;

        public ChartTitleRemove(Classes.CHState state)
        {
            _state = state;
        }

        public void InvokeFun()
        {
            dynamic eChart = _state.ActiveChart.Chart;
            // With no chart loaded, the method returns before the command is marked or stored in
            // history.
            if (eChart == null)
                return;
            
            eChart.HasTitle = false;

            _state.Cmd.SetAttributeValue("DlSv", 1);

            _state.AddCommandToHistory(0, _state.Cmd);
        }
    }
}
