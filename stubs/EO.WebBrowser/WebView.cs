// Stand-in for the browser view: loading a URL raises BeforeNavigate (which may cancel it), then reads the local
// HTML file into a DOM. Scripts are not run: EvalScript records them in Scripts and returns null; extension
// functions registered for scripts are kept by name and can be invoked as a page script would (InvokeJSExtension).
using System;
using System.Collections.Generic;
using System.IO;
using EO.WebBrowser.DOM;

namespace EO.WebBrowser
{
    public class WebView : IDisposable
    {
        private Window _window = new Window(new HtmlAgilityPack.HtmlDocument());
        private readonly Dictionary<string, JSExtInvokeHandler> _extensions = new Dictionary<string, JSExtInvokeHandler>();

        public string Url { get; private set; } = "";
        public List<string> Scripts { get; } = new List<string>();
        public IEnumerable<string> JSExtensionFunctions => _extensions.Keys;
        public bool IsDisposed { get; private set; }

        public event BeforeNavigateHandler BeforeNavigate;
        public event BeforeContextMenuHandler BeforeContextMenu;

        public void LoadUrl(string url) => LoadUrlAndWait(url);

        public bool LoadUrlAndWait(string url)
        {
            var args = new BeforeNavigateEventArgs(url);
            BeforeNavigate?.Invoke(this, args);
            if (args.Cancel) return false;
            var path = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
            var document = new HtmlAgilityPack.HtmlDocument();
            var hash = path.IndexOf('#');
            if (hash >= 0) path = path.Substring(0, hash);
            if (File.Exists(path)) document.Load(path);
            _window = new Window(document);
            Url = url;
            return true;
        }

        public Window GetDOMWindow() => _window;

        public object EvalScript(string script)
        {
            Scripts.Add(script);
            return null;
        }

        public void RegisterJSExtensionFunction(string name, JSExtInvokeHandler handler) => _extensions[name] = handler;

        /// <summary>What the page does when its script calls a registered extension function.</summary>
        public void InvokeJSExtension(string name, params object[] arguments) =>
            _extensions[name](this, new JSExtInvokeArgs(name, arguments));

        /// <summary>What the browser does when the user opens the context menu.</summary>
        public ContextMenu ShowContextMenu()
        {
            var args = new BeforeContextMenuEventArgs(new ContextMenu());
            BeforeContextMenu?.Invoke(this, args);
            return args.Menu;
        }

        public void Dispose() => IsDisposed = true;
    }
}
