/*
 * Exposes the browser pane to COM callers such as VBA, turning each call into an operation on the
 * active `Memory` held by `Entry.Instance`. `ShowPane` must come first: it builds the pane that
 * every other member reaches through `GetActiveMemory`. `HasPane` and `Goto` check for an active
 * pane, and `RemovePane` skips disposal when there is none. The remaining members call
 * `GetActiveMemory` directly with no check. Debug output goes through the shared `Print` switch,
 * which `PrintDebug` exposes to the caller.
 */
using System;
using InstructorCommon.StrongVba.PropertyBagCollection;

namespace InstructorCommon
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class ComCommunicator : IComCommunicator
    {
        public void ShowPane(string htmlPath, string title, int paneWidth)
        {
            Print.OutputDebugMsg("Called ShowPane");
            try
            {
                // Any pane already open is disposed first, so at most one pane is shown at a time.
                RemovePane();

                Print.OutputDebugMsg("Before new memory");
                var memory = new Memory(htmlPath, title, paneWidth);
                Print.OutputDebugMsg("After new memory");

                Entry.Instance.AddMemory(memory);
                Print.OutputDebugMsg("Done ShowPane");
            }
            catch (Exception e)
            {
                // Logging is forced on here, so the failure is written even if the caller had left
                // debug output off. The exception is then rethrown to the COM caller.
                Print.Output = true;
                Print.OutputDebugMsg("Caught exception during ShowPane");
                Print.OutputDebugException(e);
                throw;
            }
        }

        public void NavigateTo(string htmlPath)
        {
            Print.OutputDebugMsg("Called NavigateTo");
            Entry.Instance.GetActiveMemory().NavigateTo(htmlPath);
        }

        public void NavigateToAsync(string htmlPath)
        {
            Print.OutputDebugMsg("Called NavigateToAsync");
            Entry.Instance.GetActiveMemory().NavigateToAsync(htmlPath);
        }

        public bool HasPane()
        {
            Print.OutputDebugMsg("Called HasPane");
            return Entry.Instance.HasActiveMemory();
        }

        public void RemovePane()
        {
            if (Entry.Instance.HasActiveMemory())
            {
                Print.OutputDebugMsg("Called RemovePane");
                Entry.Instance.GetActiveMemory().Dispose();
            }
        }

        public bool Goto(string name)
        {
            // The `&&` short-circuits, so `GetActiveMemory` is never called when no pane exists,
            // and the result is simply false.
            return HasPane() && Entry.Instance.GetActiveMemory().Goto(name);
        }

        public int RemoteDebugPort
        {
            get => Entry.Instance.DebugPort;
            set => Entry.Instance.DebugPort = value;
        }

        public bool PrintDebug
        {
            get => Print.Output;
            set => Print.Output = value;
        }

        public bool HasElementById(string id)
        {
            Print.OutputDebugMsg("Called HasElementById");
            return Entry.Instance.GetActiveMemory().HasElementById(id);
        }

        public void RewriteInnerHtml(string elementId, string innerHtml, bool supressErrorNotFound)
        {
            Print.OutputDebugMsg("Called RewriteInnerHtml");
            Entry.Instance.GetActiveMemory().RewriteInnerHtml(elementId, innerHtml, supressErrorNotFound);
        }

        /// <summary>
        /// Each item's key is used as an element id and its value as that element's new inner HTML.
        /// The `supressErrorNotFound` flag decides whether a missing id throws or is skipped.
        /// </summary>
        public void InjectPropertyBag(dynamic arg, bool supressErrorNotFound)
        {
            Print.OutputDebugMsg("Called InjectPropertyBag");
            var propertyBag = new PropertyBag(arg);
            propertyBag.ForEach(item => RewriteInnerHtml(item.Key, item.Value, supressErrorNotFound));
        }

        public void InitializeCallbacks()
        {
            Entry.Instance.GetActiveMemory().InitializeCallbacks();
        }

        public void SubscribeValueChange(string callbackFunctionName, string elementId)
        {
            Entry.Instance.GetActiveMemory().SubscribeValueChange(callbackFunctionName, elementId);
        }

        public void SetValue(string elementId, string value)
        {
            Entry.Instance.GetActiveMemory().SetValue(elementId, value);
        }

        public dynamic GetValue(string elementId)
        {
            return Entry.Instance.GetActiveMemory().GetValue(elementId);
        }

        public dynamic ExecuteJavascript(string javaScript)
        {
            return Entry.Instance.GetActiveMemory().ExecuteJavaScript(javaScript);
        }
    }
}
