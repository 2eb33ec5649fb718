using System.ComponentModel;

namespace BRINENOR.EngineComponents.UserInterface.Dialogs.FolderBrowser
{
    /// <summary>
    /// The shell folder browser component the navigation pane keeps; folders are picked through
    /// FolderSelectDialog.
    /// </summary>
    public class ShellFolderBrowser : Component
    {
        public string Title { get; set; }
    }
}
