using System;

namespace BRINENOR.Updater.Administrator.View.Events
{
    /// <summary>
    /// A rename: for a profile, Path is the profile's path; for a folder, the folder's parent.
    /// </summary>
    public class ChangeNameEventArgs : EventArgs
    {
        public ChangeNameEventArgs(string path, string oldName, string newName)
        {
            this.Path = path;
            this.OldName = oldName;
            this.NewName = newName;
        }

        public string Path { get; private set; }

        public string OldName { get; private set; }

        public string NewName { get; private set; }
    }
}
