using Microsoft.Office.Core;

namespace OfficeHost
{
    /// <summary>The control Office hands a ribbon callback: the control's id and tag, and the window active at the call.</summary>
    public class RibbonControl : IRibbonControl
    {
        private readonly System.Func<object> _context;

        public RibbonControl(string id, string tag, System.Func<object> context)
        {
            Id = id;
            Tag = tag;
            _context = context;
        }

        public string Id { get; }
        public string Tag { get; }
        public object Context => _context();
    }
}
