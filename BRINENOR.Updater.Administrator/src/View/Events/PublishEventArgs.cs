/*
 * Event data for sending a profile elsewhere. UploadEventArgs carries the profile folder, and
 * PublishEventArgs adds the destination path, which Profiler passes to Repository.Publish.
 */
using System;
using BRINENOR.Updater.CommonLibrary.Profile;
using BRINENOR.Updater.Administrator.View.Events;

namespace BRINENOR.Updater.Administrator.View.Events
{
    public class UploadEventArgs : EventArgs
    {
        private ProfileFolder profileFolderInfo;

        public UploadEventArgs(ProfileFolder profileFolderInfo)
        {
            this.profileFolderInfo = profileFolderInfo;
        }

        public ProfileFolder ProfileInfo
        {
            get { return this.profileFolderInfo; }
        }
    }

    public class PublishEventArgs : UploadEventArgs
    {
        private string destinationPath;

        /// <summary>
        /// Unlike ProfileInfo, the destination can be changed after construction.
        /// </summary>
        public string DestinationPath
        {
            get { return this.destinationPath; }
            set { this.destinationPath = value; }
        }

        public PublishEventArgs(ProfileFolder profileFolder, string destinationPath)
            : base(profileFolder)
        {
            this.destinationPath = destinationPath;
        }
    }
}
