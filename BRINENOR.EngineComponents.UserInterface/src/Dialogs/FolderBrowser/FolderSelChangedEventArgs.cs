using System;

namespace BRINENOR.EngineComponents.UserInterface.Dialogs.FolderBrowser
{
    /// <summary>
    /// The folder that became selected in the browser.
    /// </summary>
    public class FolderSelChangedEventArgs : EventArgs
    {
        public FolderSelChangedEventArgs(string selectedPath)
        {
            SelectedPath = selectedPath;
        }

        public string SelectedPath { get; private set; }
    }
}
