using Microsoft.Office.Core;

namespace OfficeHost
{
    /// <summary>The control Office hands a ribbon callback: the control's id and tag, and the active window.</summary>
    public class RibbonControl : IRibbonControl
    {
        public RibbonControl(string id, string tag, object context)
        {
            Id = id;
            Tag = tag;
            Context = context;
        }

        public string Id { get; }
        public string Tag { get; }
        public object Context { get; }
    }
}
