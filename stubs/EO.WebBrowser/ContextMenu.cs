// Stand-in for the browser's context menu: its items (the browser's default commands).
using System.Collections.Generic;

namespace EO.WebBrowser
{
    public class ContextMenu
    {
        public List<string> Items { get; } = new List<string> { "Back", "Forward", "Reload", "Print", "Inspect" };
    }
}
