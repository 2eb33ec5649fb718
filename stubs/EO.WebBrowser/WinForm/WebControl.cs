// Stand-in for the browser's Windows Forms control: a plain control that hosts a WebView and shows its URL.
using System.Windows.Forms;

namespace EO.WebBrowser.WinForm
{
    public class WebControl : Control
    {
        private WebView _webView;

        public WebView WebView
        {
            get => _webView;
            set
            {
                _webView = value;
                Text = value?.Url ?? "";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _webView?.Dispose();
            base.Dispose(disposing);
        }
    }
}
