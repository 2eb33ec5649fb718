/*
 * Copies content from a chart template into the active chart's working files. Once the targetXml
 * and xpath attributes are present, it parses both the template named by the state's Infotag and
 * the chart in the work directory. It links the two, runs the Copy_From_EX extended operation and
 * saves the chart.
 */
using System;
using System.Linq;
using ChartsCommon.Classes;
using ChartsCommon.ChartSystem.Helpers;
using Microsoft.Office.Core;
using CommonLib;
using OpenXMLChart;

namespace ChartsCommon.ChartSystem.Functions.Template {
    public class CopyFrom : ICFunction {
        private readonly CHState _state;

        public CopyFrom(CHState state) {
            _state = state;
        }

        public void InvokeFun() {
            // A true result from CXMLFile.Setup ends the command before any attribute is checked.
            if (CXMLFile.Setup(_state)) return;
            if (_state.Cmd.Attribute("targetXml") == null) {
                Log.Append(Log.CONF_MISTAKE, @"No target defined for copy from case");
                return;
            }
            if (_state.Cmd.Attribute("xpath") == null) {
                Log.Append(Log.CONF_MISTAKE, @"No xpath defined for copy from !!!");
                return;
            }

            //Fetch path to charttemplate
            var facade = Init.Get.Facade;
            // The Infotag string is resolved to a template id, and that id to the template's path,
            // through the facade.
            var templatePath = facade.GetTemplatePathFromId(facade.GetTemplateIdFromString(_state.Infotag));
            var chart2 = OXChart.Parse(templatePath, false);

            var chart = OXChart.Parse(_state.ActiveChart.WorkDir, false);
            chart.Link = chart2;
            var targetxType = _state.Cmd.Attribute("targetXml").Value;
            // SharedString is the default target; only targetXml values "over" or "override", in
            // any letter case, switch it to DocumentXML.
            var targetx = DocumentTypes.SharedString;
            if (targetxType.Equals("over", System.StringComparison.OrdinalIgnoreCase) ||
                targetxType.Equals("override", System.StringComparison.OrdinalIgnoreCase)) {
                targetx = DocumentTypes.DocumentXML;
            }
            chart.ExecuteExtended("Copy_From_EX", (object)new object[] { targetx, _state.Cmd.Attribute("xpath") });
            chart.Save();
        }
    }
}
