using System;

namespace BRINENOR.Updater.Administrator.View.Events
{
    /// <summary>
    /// The full paths of the files the user chose or selected.
    /// </summary>
    public class FilesChangedEventArgs : EventArgs
    {
        public FilesChangedEventArgs(string[] selectedFiles)
        {
            this.SelectedFiles = selectedFiles;
        }

        public string[] SelectedFiles { get; private set; }
    }
}
