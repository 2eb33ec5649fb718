/*
 * Resolves a command's template path: an hc-path attribute is returned as is, a missing input
 * gives "@work", and otherwise the input name, with "@templ" replaced by the state's Infotag, goes
 * through the facade to an id and then a path.
 */
using ChartsCommon.Classes;
using CommonLib;

namespace ChartsCommon.ChartSystem.Helpers
{
    public static class InputWorker
    {
        public static string ConvertCmdInputToTemplatePath(CHState state)
        {
            var e = state.Cmd;
            if (e.Attribute("hc-path") != null) return e.Attribute("hc-path").Value;

            if (e.Attribute("input") == null) return "@work"; // hardcoded default as workdirectory
            var input = e.Attribute("input").Value;

            string templateName = input;
            if (templateName == "@templ") templateName = state.Infotag;
            return Init.Get.Facade.GetTemplatePathFromId(Init.Get.Facade.GetTemplateIdFromString(templateName));
        }
    }
}
