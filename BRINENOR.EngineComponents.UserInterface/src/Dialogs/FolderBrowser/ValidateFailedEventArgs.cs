using System;

namespace BRINENOR.EngineComponents.UserInterface.Dialogs.FolderBrowser
{
    /// <summary>
    /// A typed folder name that does not exist; DismissDialog closes the browser anyway.
    /// </summary>
    public class ValidateFailedEventArgs : EventArgs
    {
        public ValidateFailedEventArgs(string invalidSelection)
        {
            InvalidSelection = invalidSelection;
        }

        public string InvalidSelection { get; private set; }

        public bool DismissDialog { get; set; }
    }
}
