using System;

namespace BRINENOR.EngineComponents.UserInterface.Dialogs.FolderBrowser
{
    /// <summary>
    /// The browser's site object, handed over once the dialog has one.
    /// </summary>
    public class IUnknownObtainedEventArgs : EventArgs
    {
        public IUnknownObtainedEventArgs(object siteUnknown)
        {
            SiteUnknown = siteUnknown;
        }

        public object SiteUnknown { get; private set; }
    }
}
