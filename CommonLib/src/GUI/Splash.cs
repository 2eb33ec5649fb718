/*
 * Shows a borderless, maximised modal window holding an HTML page from the splash folder, with
 * placeholders replaced by translated text. Lime green is both the page background and the form's
 * transparency key, so areas in that colour become see-through. The page closes itself by
 * navigating to "about:exit", which the navigation handler turns into disposing the window. Until
 * then the caller stays blocked in ShowDialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Microsoft.CSharp.RuntimeBinder;

namespace CommonLib.GUI
{
    public static class Splash
    {
        public static void ShowHtmlSplash(string path, Dictionary<string, string> content)
        {
            path = Entry.GetRootFolder + "/splash/" + path;
            var html = global::System.IO.File.ReadAllText(path);

            // Each key is replaced everywhere in the page by the translation of its value.
            // Translate returns the value itself when no entry exists, and replacements run in
            // dictionary order.
            foreach (KeyValuePair<string, string> item in content)
            {
                string lang = LanguageHandling.Translate(item.Value);
                html = html.Replace(item.Key, lang);
            }

            WebBrowser browser = new WebBrowser();
            browser.DocumentText = html;


            browser.Dock = DockStyle.Fill;
            browser.BackColor = global::System.Drawing.Color.LimeGreen;
            browser.ScrollBarsEnabled = false;
           
            var form = new Form();
            form.FormBorderStyle = FormBorderStyle.None;
            form.ShowIcon = false;
            form.ShowInTaskbar = false;
            form.AllowTransparency = true; 
            form.BackColor = global::System.Drawing.Color.LimeGreen;
            form.TransparencyKey = global::System.Drawing.Color.LimeGreen;
            form.Controls.Add(browser);
            // Any navigation, including a link in the page, passes through the handler, which
            // looks only for the exit address.
            browser.Navigating += BrowserOnNavigating;

            form.WindowState = FormWindowState.Maximized;
            // Wraps the host window's pointer so the dialog has an owner.
            var handle = new NativeWindow(); 
            try
            {
                var pointer = Entry.NativeWindowPointer();
                handle.AssignHandle(new IntPtr(pointer));
            }
            catch(Exception) {/*No biggie. It just will not have a parent if it failed.*/}
            form.ShowDialog(handle);
            // Detaches the wrapper from the host window without destroying that window; it runs
            // once the dialog has closed.
            handle.ReleaseHandle();
        }

        private static void BrowserOnNavigating(object sender, WebBrowserNavigatingEventArgs webBrowserNavigatingEventArgs)
        {
            // The sender is the browser, and its Parent is the form. Disposing the form ends the
            // ShowDialog call above.
            if (webBrowserNavigatingEventArgs.Url.ToString().Equals("about:exit", StringComparison.OrdinalIgnoreCase))
            {
                ((dynamic)(sender)).Parent.Dispose();
            }
        }
    }
    
}
