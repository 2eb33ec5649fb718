using System;

namespace BRINENOR.Updater.Administrator.View.Events
{
    /// <summary>
    /// The profile whose connection settings are edited; an unknown path makes a new profile.
    /// </summary>
    public class ProfileSettingsEventArgs : EventArgs
    {
        public ProfileSettingsEventArgs(string profilePath)
        {
            this.ProfilePath = profilePath;
        }

        public string ProfilePath { get; private set; }
    }
}
