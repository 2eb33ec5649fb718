/*
 * Copies series fill colors from a template chart into the active chart's working files, then
 * records the command in history with the template path. On a Big refresh the chart is also
 * re-applied through CreateOrApply and then deallocated.
 */
namespace ChartsCommon.ChartSystem.Functions.Template
{
    public class CopyFill : ICFunction
    {
        private readonly Classes.CHState _state;

        public CopyFill(Classes.CHState state)
        {
            _state = state;
        }

        /// <summary>
        /// Применение шаблона для заливки.
        /// </summary>
        public void InvokeFun()
        {
            // A Small refresh skips the whole copy and adds nothing to history.
            if (_state.IsRefresh == Enum.RefreshType.Small)
                return;

            if (Helpers.CXMLFile.Setup(_state))
                return;

            var cf = Init.Get.Facade;
            string path;
            if (_state.Cmd.Attribute("hc-path") != null)
                path = _state.Cmd.Attribute("hc-path").Value;
            else
                path = cf.GetTemplatePathFromId(cf.GetTemplateIdFromString(_state.Infotag));

            var sourceChart = OpenXMLChart.OXChart.Parse(path, false);
            var destChart = OpenXMLChart.OXChart.Parse(_state.ActiveChart.WorkDir, false);
            destChart.Link = sourceChart;
            destChart.Execute("Series_Color_Fill");
            destChart.Save();

            // The copy is taken before the attributes below are changed, so history keeps the
            // original command plus the template path, not case=apply.
            var cmd = new System.Xml.Linq.XElement(_state.Cmd);
            if (_state.IsRefresh == Enum.RefreshType.Big)
            {
                _state.Cmd.SetAttributeValue("case", "apply");
                _state.Cmd.SetAttributeValue("hc-path", _state.ActiveChart.WorkDir);
                var componentCreateOrApply = new CreateOrApply(_state);
                componentCreateOrApply.InvokeFun();
                _state.ActiveChart.Deallocate();
            }

            cmd.SetAttributeValue("hc-path", path);
            _state.AddCommandToHistory(-2, cmd);
        }
    }
}
