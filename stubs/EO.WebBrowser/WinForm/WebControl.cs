// Stand-in for the browser's Windows Forms control: a plain control that hosts a WebView and shows, as text, the
// URL loaded and the text of the page as it stands (no rendering).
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
                Invalidate();
            }
        }

        public override string Text
        {
            get => _webView == null ? base.Text : _webView.Url + "\n" + _webView.GetDOMWindow().document.innerText;
            set => base.Text = value;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.WordBreak);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _webView?.Dispose();
            base.Dispose(disposing);
        }
    }
}
