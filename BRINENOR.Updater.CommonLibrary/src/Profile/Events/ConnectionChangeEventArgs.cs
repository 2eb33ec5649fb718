/*
 * Event data carrying the kind of change made to a connection.
 */
using BRINENOR.Updater.CommonLibrary.Profile.Connection;

namespace BRINENOR.Updater.CommonLibrary.Profile.Events
{
    public class ConnectionChangeEventArgs : System.EventArgs
    {
        public ConnectionChangeType ChangeType { get; set; }
    }
}
