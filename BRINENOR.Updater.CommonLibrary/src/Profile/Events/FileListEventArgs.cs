/*
 * Event data holding a list of file paths.
 */
using System;
using System.Collections.Generic;

namespace BRINENOR.Updater.CommonLibrary.Profile.Events
{
    public class FileListEventArgs : EventArgs
    {
        private IList<string> files;
        public IList<string> Files { get { return files; } }

        public FileListEventArgs(string[] files)
        {
            // Copies the array into a new list; a null array throws.
            this.files = new List<string> (files);
        }
    }
}
