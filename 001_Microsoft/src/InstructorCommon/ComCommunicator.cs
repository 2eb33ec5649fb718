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
                RemovePane();

                Print.OutputDebugMsg("Before new memory");
                var memory = new Memory(htmlPath, title, paneWidth);
                Print.OutputDebugMsg("After new memory");

                Entry.K.AddMemory(memory);
                Print.OutputDebugMsg("Done ShowPane");
            }
            catch (Exception e)
            {
                Print.Output = true;
                Print.OutputDebugMsg("Caught exception during ShowPane");
                Print.OutputDebugException(e);
                throw;
            }
        }

        public void NavigateTo(string htmlPath)
        {
            Print.OutputDebugMsg("Called NavigateTo");
            Entry.K.GetActiveMemory().NavigateTo(htmlPath);
        }

        public void NavigateToAsync(string htmlPath)
        {
            Print.OutputDebugMsg("Called NavigateToAsync");
            Entry.K.GetActiveMemory().NavigateToAsync(htmlPath);
        }

        public bool HasPane()
        {
            Print.OutputDebugMsg("Called HasPane");
            return Entry.K.HasActiveMemory();
        }

        public void RemovePane()
        {
            if (Entry.K.HasActiveMemory())
            {
                Print.OutputDebugMsg("Called RemovePane");
                Entry.K.GetActiveMemory().Dispose();
            }
        }

        public bool Goto(string name)
        {
            return HasPane() && Entry.K.GetActiveMemory().Goto(name);
        }

        public int RemoteDebugPort
        {
            get => Entry.K.DebugPort;
            set => Entry.K.DebugPort = value;
        }

        public bool PrintDebug
        {
            get => Print.Output;
            set => Print.Output = value;
        }

        public bool HasElementById(string id)
        {
            Print.OutputDebugMsg("Called HasElementById");
            return Entry.K.GetActiveMemory().HasElementById(id);
        }

        public void RewriteInnerHtml(string elementId, string innerHtml, bool supressErrorNotFound)
        {
            Print.OutputDebugMsg("Called RewriteInnerHtml");
            Entry.K.GetActiveMemory().RewriteInnerHtml(elementId, innerHtml, supressErrorNotFound);
        }

        public void InjectPropertyBag(dynamic arg, bool supressErrorNotFound)
        {
            Print.OutputDebugMsg("Called InjectPropertyBag");
            var propertyBag = new PropertyBag(arg);
            propertyBag.ForEach(item => RewriteInnerHtml(item.Key, item.Value, supressErrorNotFound));
        }

        public void InitializeCallbacks()
        {
            Entry.K.GetActiveMemory().InitializeCallbacks();
        }

        public void SubscribeValueChange(string callbackFunctionName, string elementId)
        {
            Entry.K.GetActiveMemory().SubscribeValueChange(callbackFunctionName, elementId);
        }

        public void SetValue(string elementId, string value)
        {
            Entry.K.GetActiveMemory().SetValue(elementId, value);
        }

        public dynamic GetValue(string elementId)
        {
            return Entry.K.GetActiveMemory().GetValue(elementId);
        }

        public dynamic ExecuteJavascript(string javaScript)
        {
            return Entry.K.GetActiveMemory().ExecuteJavaScript(javaScript);
        }
    }
}
