// Stand-in for the browser runtime's settings: the licence keys handed to it and the remote debugging port.
using System.Collections.Generic;

namespace EO.WebBrowser
{
    public static class Runtime
    {
        private static readonly List<string> Licenses = new List<string>();

        public static int RemoteDebugPort { get; set; }

        public static void AddLicense(string license) => Licenses.Add(license);
    }
}
