namespace BRINENOR.EngineComponents.UserInterface.Dialogs.NewFolderBrowser
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Asks for a folder, owned by the given window; FileName is the folder chosen.
    /// </summary>
    public class FolderSelectDialog
    {
        public string Title { get; set; }

        public string InitialDirectory { get; set; }

        public string FileName { get; private set; }

        public bool ShowDialog(IntPtr hwndOwner)
        {
            using (var dialog = new FolderBrowserDialog { Description = Title, SelectedPath = InitialDirectory })
            {
                if (dialog.ShowDialog(new WindowWrapper(hwndOwner)) != DialogResult.OK)
                    return false;

                FileName = dialog.SelectedPath;
                return true;
            }
        }
    }
}
