/*
 * Declares a COM interface that callers reach only through IDispatch, so late-bound clients call
 * its members by name. Through it a client shows, navigates and removes an HTML pane. It also
 * reads and rewrites page elements, sets and reads element values, subscribes callbacks to value
 * changes and runs JavaScript that returns a late-bound result.
 */
using System.Runtime.InteropServices;

namespace InstructorCommon
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IComCommunicator
    {
        void ShowPane(string htmlPath, string title, int paneWidth);
        void NavigateTo(string htmlPath);
        void NavigateToAsync(string htmlPath);
        bool HasPane();
        void RemovePane();
        bool Goto(string name);
        int RemoteDebugPort { get; set; }
        bool PrintDebug { get; set; }
        bool HasElementById(string id);
        void RewriteInnerHtml(string elementId, string innerHtml, bool supressErrorNotFound);
        void InjectPropertyBag(dynamic arg, bool supressErrorNotFound);
        void InitializeCallbacks();
        void SubscribeValueChange(string callbackFunctionName, string elementId);
        void SetValue(string elementId, string value);
        dynamic GetValue(string elementId);
        dynamic ExecuteJavascript(string javaScript);
    }
}
