using System;

namespace BRINENOR.Updater.Administrator.View.Events
{
    /// <summary>
    /// The profile to export and the folder the result is written to.
    /// </summary>
    public class ExportEventArgs : EventArgs
    {
        public ExportEventArgs(string profilePath, string destinationPath)
        {
            this.ProfilePath = profilePath;
            this.DestinationPath = destinationPath;
        }

        public string ProfilePath { get; private set; }

        public string DestinationPath { get; private set; }
    }
}
