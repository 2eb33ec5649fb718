/*
 * Completion data for an asynchronous search that adds a Restart flag to the error, cancelled and
 * user-state fields.
 */
using System;
using System.ComponentModel;

namespace BRINENOR.EngineComponents.SearchEngine.Delegates
{
    public class SearchAsyncCompletedEventArgs : AsyncCompletedEventArgs
    {
        public SearchAsyncCompletedEventArgs(Exception error, bool cancelled, bool restart, object userState)
            :base(error, cancelled, userState)
        {
            Restart = restart;
        }

        public bool Restart { get; private set; }
    }
}
