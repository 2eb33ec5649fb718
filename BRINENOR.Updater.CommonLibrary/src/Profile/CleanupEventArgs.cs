/*
 * Carries one cleanup status line to event handlers: the message text, its detail level and
 * whether it reports the outcome of a step; the properties are set only by the constructor or by
 * subclasses.
 */
using System;

namespace BRINENOR.Updater.CommonLibrary.Profile
{
    public class CleanupEventArgs : EventArgs
    {
        public string Message { get; protected set; }

        public Updater.CommonLibrary.FileTransferObjects.TransferProgressLevel Level { get; protected set; }

        public bool Update { get; protected set; }

        public CleanupEventArgs() { }

        public CleanupEventArgs(string message, Updater.CommonLibrary.FileTransferObjects.TransferProgressLevel level, bool update = false)
        {
            Message = message;
            Level = level;
            Update = update;
        }
    }
}
