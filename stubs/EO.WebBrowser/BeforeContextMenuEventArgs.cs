// Stand-in for the browser's before-context-menu event data: the menu about to be shown.
using System;

namespace EO.WebBrowser
{
    public class BeforeContextMenuEventArgs : EventArgs
    {
        public BeforeContextMenuEventArgs(ContextMenu menu) { Menu = menu; }

        public ContextMenu Menu { get; }
    }
}
