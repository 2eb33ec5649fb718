/*
 * Event data types for folder operations. FolderEventArgs carries the affected Folder, plus a
 * local destination path that is set only by the two-argument constructor and stays null
 * otherwise. FolderRenamedEventArgs adds the new name, and OverwriteFileEventArgs adds a Cancel
 * flag that handlers can set on top of the file list.
 */
using System;

namespace BRINENOR.Updater.CommonLibrary.Profile.Events
{
    public class FolderEventArgs : EventArgs
    {
        public Folder CurrentFolder { get; protected set; }

        public string LocalDestinationPath { get; protected set; }

        public FolderEventArgs(Folder currentFolder)
        {
            this.CurrentFolder = currentFolder;
        }

        public FolderEventArgs(Folder currentFolder, string localDestinationPath)
            : this(currentFolder)
        {
            LocalDestinationPath = localDestinationPath;
        }
    }
    
    public class FolderRenamedEventArgs : FolderEventArgs
    {
        private string newName;
        public string NewName { get { return newName; } }

        public FolderRenamedEventArgs(Folder folder, string newName)
            : base(folder)
        {
            this.newName = newName;
        }
    }

    public class OverwriteFileEventArgs : FileListEventArgs
    {
        public bool Cancel { get; set; }

        public OverwriteFileEventArgs(string[] fileList)
            : base(fileList)
        {
        }
    }
}
