// Stand-in for the browser's before-navigate event data: the URL asked for, and whether to cancel.
using System;

namespace EO.WebBrowser
{
    public class BeforeNavigateEventArgs : EventArgs
    {
        public BeforeNavigateEventArgs(string newUrl) { NewUrl = newUrl; }

        public string NewUrl { get; }
        public bool Cancel { get; set; }
    }
}
