/*
 * Writes a value into the active chart's working files. After the targetXml and xpath attributes
 * are checked, the input attribute is split into two parts. These parts, the xpath and the chosen
 * document type go to the Set_Value_EX extended operation, and then the chart is saved.
 */
using System.Linq;
using ChartsCommon.Classes;
using ChartsCommon.ChartSystem.Helpers;
using CommonLib;
using OpenXMLChart;

namespace ChartsCommon.ChartSystem.Functions.Template {
    public class SetValue : ICFunction {
        private readonly CHState _state;

        public SetValue(CHState state) {
            _state = state;
        }

        public void InvokeFun() {
            // A true result from CXMLFile.Setup ends the command at once.
            if (CXMLFile.Setup(_state)) return;
            if (_state.Cmd.Attribute(@"targetXml") == null) {
                Log.Append(Log.CONF_MISTAKE, @"No target defined for copy from case");
                return;
            }
            if (_state.Cmd.Attribute(@"xpath") == null) {
                Log.Append(Log.CONF_MISTAKE, @"No xpath defined for copy from !!!");
                return;
            }
            var chart = OXChart.Parse(_state.ActiveChart.WorkDir, false);
            var input = _state.Cmd.Attribute("input").Value;
            // Only the first semicolon splits the input: "a;b;c" gives lpath "a" and rpath "b;c".
            var split = input.IndexOf(';');
            DocumentTypes targetx = DocumentTypes.SharedString;
            var xpath = _state.Cmd.Attribute("xpath").Value;
            var lpath = input.Remove(split);
            var rpath = input.Substring(split + 1);

            var targetxType = _state.Cmd.Attribute(@"targetXml").Value;
            // The target stays SharedString unless targetXml is "over" or "override" in any letter
            // case.
            if (targetxType.Equals("over", System.StringComparison.OrdinalIgnoreCase) ||
                targetxType.Equals("override", System.StringComparison.OrdinalIgnoreCase)) {
                targetx = DocumentTypes.DocumentXML;
            }
            chart.ExecuteExtended("Set_Value_EX", (object)new object[] { targetx, xpath, lpath, rpath });
            chart.Save();
        }
    }
}
