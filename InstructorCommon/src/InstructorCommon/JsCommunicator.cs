/*
 * Connects page elements to VBA by evaluating JavaScript in the `WebView` and registering
 * extension functions that the page can call back into. `SubscribeValueChange` wires one element's
 * change event to a named VBA macro. `EnableOn` exposes `CFormSubmit`, which gathers several
 * element values into one array for a macro. `SetValue` and `GetValue` read and write a single
 * element. Checkboxes and radios are handled through `checked`, and all other elements through
 * `value`.
 */
using System;
using System.Text.RegularExpressions;
using EO.WebBrowser;

namespace InstructorCommon
{
    public static class JsCommunicator
    {
        /// <summary>
        /// Makes text safe to place inside a single-quoted JS literal. Backslashes are doubled
        /// first, so the backslashes added afterwards are not doubled again. For example, `a'b`
        /// becomes `a\'b`. U+2028 and U+2029 are escaped because they would end a JS string line.
        /// </summary>
        internal static string EscapeJs(string text)
        {
            if (text == null) return null;
            return text.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n")
                .Replace("\u2028", "\\u2028").Replace("\u2029", "\\u2029");
        }

        public static void SubscribeValueChange(WebView webView, string callbackFunctionName, string elementId)
        {
            var activeWindow = webView.GetDOMWindow();
            var document = activeWindow.document;
            var element = document.getElementById(elementId);

            if (element != null)
            {
                // Non-word characters become underscores so the id can be part of a JS function
                // name. For example, "first-name" gives "ValueChangedfirst_namet" followed by the
                // current ticks.
                var safeId = Regex.Replace(elementId, @"\W", "_");
                // Appending the ticks gives each subscription its own function name, so
                // subscribing the same id twice registers two separate functions.
                var callbackFunctionVbaName = $"ValueChanged{safeId}t{DateTime.Now.Ticks}";
                webView.RegisterJSExtensionFunction(callbackFunctionVbaName, (sender, args) =>
                {
                    var value = (JSArray)args.Arguments[0];
                    // The macro receives the element id, then the element type, then either
                    // `checked` or `value`, matching the two-item array built in the script below.
                    Entry.Instance.VbaCallValue(callbackFunctionName, new object[]{elementId, value[0], value[1]});
                });

                // Assigning `onclick` or `onchange` replaces any handler set earlier through that
                // property, so only the latest subscription for an element fires.
                var callbackSript = $"var element = document.getElementById('{EscapeJs(elementId)}');" +
                                              "if (element.type == 'checkbox' || element.type == 'radio') " +
                                              $"  element.onclick = function() {{{callbackFunctionVbaName}([this.type, this.checked]);}};" +
                                              "else " +
                                              $"  element.onchange = function() {{{callbackFunctionVbaName}([this.type, this.value]);}};";

                webView.EvalScript(callbackSript);
            }
        }

        public static void EnableOn(WebView webView)
        {
            webView.RegisterJSExtensionFunction("CFormSubmit",CFormSubmit);
        }

        /// <summary>
        /// The page calls this as `CFormSubmit('Macro', 'id1', 'id2')`. The first argument names
        /// the VBA macro and the rest are element ids. Here that gives a 2×3 array whose rows hold
        /// id, type and value.
        /// </summary>
        private static void CFormSubmit(object sender, JSExtInvokeArgs jsExtInvokeArgs)
        {
            var functionName = jsExtInvokeArgs.Arguments[0].ToString();
            var list = new object[jsExtInvokeArgs.Arguments.Length - 1, 3];

            var webview = (WebView)sender;

            for (int i = 1; i < jsExtInvokeArgs.Arguments.Length; i++)
            {
                var elementId = jsExtInvokeArgs.Arguments[i].ToString();
                list[i - 1, 0] = elementId;

                var value = webview.EvalScript($"var element = document.getElementById('{EscapeJs(elementId)}');" +

                                        "if (element)" +
                                        "{" +
                                        "   if (element.type == 'checkbox' || element.type == 'radio')" +
                                        "       [element.type, element.checked];" +
                                        "   else" +
                                        "       [element.type, element.value];" +
                                        "}" ) as JSArray;

                // When the element is missing, the script gives no array, so that row keeps only
                // its id and leaves type and value null.
                if (value == null) continue;

                list[i - 1, 1] = value[0];
                list[i - 1, 2] = value[1];
            }

            Entry.Instance.VbaCallArray(functionName, list);

        }

        public static void SetValue(WebView webView, string elementId, string value)
        {
            // For checkboxes and radios the text is lowercased and parsed as JSON, so "True" or
            // "FALSE" become the booleans true or false.
            webView.EvalScript($"var element = document.getElementById('{EscapeJs(elementId)}');" +

                               "if (element)" +
                               "{" +
                               "   if (element.type == 'checkbox' || element.type == 'radio')" +
                              $"       element.checked = JSON.parse('{EscapeJs(value.ToLower())}');"+
                               "   else" +
                              $"       element.value = '{EscapeJs(value)}';" +
                               "}");
        }

        public static dynamic GetValue(WebView webView, string elementId)
        {
            // Returns the value of the script's last evaluated expression: `checked` for
            // checkboxes and radios, and `value` for other elements.
            var value = webView.EvalScript($"var element = document.getElementById('{EscapeJs(elementId)}');" +

                               "if (element)" +
                               "{" +
                               "   if (element.type == 'checkbox' || element.type == 'radio')" +
                               "       element.checked;" +
                               "   else" +
                               "       element.value;" +
                               "}");

            return value;
        }
    }
}
