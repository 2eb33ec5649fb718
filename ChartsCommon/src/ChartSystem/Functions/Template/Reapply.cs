/*
 * Reapplies the template at the chart's UsedPath by building an apply command and passing it to
 * the case handler. It then puts the FunctionHistory reference back and requests a big refresh.
 */
using System.Xml.Linq;
using ChartsCommon.Enum;
using ChartsCommon.Classes;
using ChartsCommon.Classes.Sample;

namespace ChartsCommon.ChartSystem.Functions.Template
{
    public class Reapply : ICFunction
    {
        private readonly CHState _state;
        public Reapply(CHState state)
        {
            _state = state;
        }
        public void InvokeFun()
        {
            if (_state.ActiveChart.Chart == null || _state.ChartInfo == null || string.IsNullOrWhiteSpace(_state.ChartInfo.UsedPath))
            {
                return;
            }
            // The reference is saved here so that the property can be set back after HandleCase,
            // whatever the handler assigns to it.
            var before = _state.ChartInfo.FunctionHistory;
            var cmd = new XElement("Cmd");
            cmd.SetAttributeValue("case", "apply");
            cmd.SetAttributeValue("hc-path", _state.ChartInfo.UsedPath);
            var nothing = "_";
            _state.CcCaseHandling.HandleCase(cmd, string.Empty, ref nothing, "");
            _state.ChartInfo.FunctionHistory = before;
            _state.IsRefresh = RefreshType.Big;
        }
    }
}
