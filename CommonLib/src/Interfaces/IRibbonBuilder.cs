/*
 * Contract that turns a ribbon template and configuration into ribbon XML text.
 */
using System.Xml.Linq;

namespace CommonLib.Interfaces
{
    public interface IRibbonBuilder
    {
        string ModuleToRibbon(XDocument templrib, XDocument _config, int excel_powerpoint_word);
    }
}
