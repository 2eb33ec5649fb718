/*
 * Event data for profile operations. ProfileEventArgs carries the affected ProfileFolder, and
 * ProfileRenamedEventArgs adds the new name and new path. All values are fixed at construction,
 * since no property has a public setter.
 */
using System;

namespace BRINENOR.Updater.CommonLibrary.Profile.Events
{
    public class ProfileEventArgs : EventArgs
    {
        public ProfileFolder Profile { get; protected set; }

        public ProfileEventArgs(ProfileFolder profile)
        {
            this.Profile = profile;
        }
    }
    
    public class ProfileRenamedEventArgs : ProfileEventArgs
    {
        private string newName;
        private string newPath;

        public string NewName { get { return newName; } }
        public string NewPath { get { return newPath; } }

        public ProfileRenamedEventArgs(ProfileFolder profile, string newName, string newPath)
            : base(profile)
        {
            this.newName = newName;
            this.newPath = newPath;
        }
    }
}
