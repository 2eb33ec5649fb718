using System;
using System.Collections.Generic;
using EO.WebBrowser;
using EO.WebBrowser.DOM;
using EO.WebBrowser.WinForm;

namespace InstructorCommon
{
    public class Memory : IDisposable
    {
        /// <summary>
        /// Runs last in `Dispose`, after the control and the pane are released.
        /// </summary>
        public Action OnDisposeAction;
        private WebControl _webControl;
        private Microsoft.Office.Tools.CustomTaskPane _customTaskPane;

        public Memory(string htmlPath, string title, int paneWidth)
        {
            Print.OutputDebugMsg("Creating new memory");
            // Anchoring on all four sides keeps the browser sized to its host control when the
            // pane is resized.
            _webControl = new WebControl { Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right };
            _webControl.WebView = new EO.WebBrowser.WebView();
            _webControl.WebView.BeforeNavigate += WebViewOnBeforeNavigate;
            // Clearing the items removes the browser's right-click menu entries.
            _webControl.WebView.BeforeContextMenu += (sender, args) => args.Menu.Items.Clear();
            Print.OutputDebugMsg("Chromium loaded");

            var usercontrol = new System.Windows.Forms.UserControl();
            usercontrol.Controls.Add(_webControl);

            // This reads `Parent`, so it only works after the control has been added to
            // `usercontrol` on the line above.
            _webControl.Width = _webControl.Parent.Width;
            _webControl.Height = _webControl.Parent.Height;

            _customTaskPane = Entry.Instance.CustomTaskPanes.Add(usercontrol, title);
            _customTaskPane.Width = paneWidth;
            _customTaskPane.Visible = true;
            _customTaskPane.VisibleChanged += CustomTaskPaneOnVisibleChanged;

            // Loading waits until the page is ready, so element calls made right after `ShowPane`
            // find the DOM in place.
            _webControl.WebView.LoadUrlAndWait(htmlPath); //From local folder
        }

        private void WebViewOnBeforeNavigate(object sender, BeforeNavigateEventArgs beforeNavigateEventArgs)
        {
            var header = "vba://";
            if (beforeNavigateEventArgs.NewUrl.StartsWith(header, StringComparison.OrdinalIgnoreCase))
            {
                Entry.Instance.LoadCall(beforeNavigateEventArgs.NewUrl.Substring(6));
                beforeNavigateEventArgs.Cancel = true;
            }
        }

        private void CustomTaskPaneOnVisibleChanged(object sender, EventArgs eventArgs)
        {
        }

        public void Dispose()
        {
            Print.OutputDebugMsg("Disposed memory");
            // The `IsDisposed` check lets `Dispose` run more than once without disposing the
            // control twice.
            if (_webControl != null && !_webControl.IsDisposed)
                _webControl.Dispose();
            _customTaskPane?.Dispose();
            OnDisposeAction?.Invoke();
        }

        public void NavigateTo(string htmlPath)
        {
            _webControl.WebView.LoadUrlAndWait(htmlPath);
        }

        public void NavigateToAsync(string htmlPath)
        {
            // Unlike `NavigateTo`, this returns before the page finishes loading, so element
            // lookups made right after it may not find the new DOM.
            _webControl.WebView.LoadUrl(htmlPath);
        }

        public void RewriteInnerHtml(string elementId, string innerHtml, bool supressErrorNotFound)
        {
            var activeWindow = _webControl.WebView.GetDOMWindow();
            var document = activeWindow.document;
            var element = document.getElementById(elementId);

            if (element != null)
                element.innerHTML = innerHtml;
            else if (!supressErrorNotFound)
                throw new KeyNotFoundException("Could not find element by id: " + elementId);
        }

        public bool HasElementById(string elementId)
        {
            var activeWindow = _webControl.WebView.GetDOMWindow();
            var document = activeWindow.document;
            var element = document.getElementById(elementId);

            return element != null;
        }

        public void InitializeCallbacks()
        {
            JsCommunicator.EnableOn(_webControl.WebView);
        }

        public void SubscribeValueChange(string callbackFunctionName, string elementId)
        {
            JsCommunicator.SubscribeValueChange(_webControl.WebView, callbackFunctionName, elementId);
        }

        public void SetValue(string elementId, string value)
        {
            JsCommunicator.SetValue(_webControl.WebView, elementId, value);
        }

        public dynamic GetValue(string elementId)
        {
            return JsCommunicator.GetValue(_webControl.WebView, elementId);
        }

        /// <summary>
        /// Returns false without scrolling when no element has that id. Otherwise it sets the URL
        /// hash, which moves the page to the element.
        /// </summary>
        public bool Goto(string name)
        {
            var element = _webControl.WebView.GetDOMWindow().document.getElementById(name);
            if (element == null) return false;
            _webControl.WebView.EvalScript($"window.location.hash = '#{JsCommunicator.EscapeJs(name)}';");
            return true;
        }

        public dynamic ExecuteJavaScript(string javaScript)
        {
            return _webControl.WebView.EvalScript(javaScript);
        }
    }
}
