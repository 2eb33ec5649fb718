using System;
using System.ComponentModel;

namespace BRINENOR.Updater.CommonLibrary
{
    /// <summary>
    /// End of a client run: its result text, error or cancellation, and how the run was started.
    /// </summary>
    public class UpdateCompletedEventArgs : AsyncCompletedEventArgs
    {
        public UpdateCompletedEventArgs(object result, Exception error, bool cancelled = false, bool runOnce = false, bool isScheduled = false)
            : base(error, cancelled, null)
        {
            this.Result = result;
            this.RunOnce = runOnce;
            this.IsScheduled = isScheduled;
        }

        public object Result { get; private set; }
        public bool RunOnce { get; private set; }
        public bool IsScheduled { get; private set; }
    }
}
