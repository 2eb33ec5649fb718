/*
 * Event data that carries the import source, which is set at construction.
 */
using System;

namespace BRINENOR.Updater.Administrator.View.Events
{
    public class ImportEventArgs : EventArgs
    {
        public ImportEventArgs(string source)
        {
            this.Source = source;
        }

        public string Source { get; protected set; }
    }
}
