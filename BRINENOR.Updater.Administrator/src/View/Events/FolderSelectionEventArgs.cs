/*
 * Event data for choosing folders: the handler appends its choices to SelectedFolders and sets
 * Cancel to stop the request.
 */
using System;
using System.Collections.Generic;

namespace BRINENOR.Updater.Administrator.View.Events
{
    public class FolderSelectionEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// The property is read-only, so callers add to the list instead of replacing it.
        /// </summary>
        public List<string> SelectedFolders
        {
            get { return this.selectedFolders; }
        }

        public bool Cancel { get; set; }    

        #endregion Properties

        #region Private fields

        private List<string> selectedFolders = new List<string>();

        #endregion Private fields
    }
}
