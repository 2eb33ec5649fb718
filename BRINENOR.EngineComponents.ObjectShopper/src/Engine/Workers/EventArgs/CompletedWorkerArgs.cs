/*
 * Completion arguments for a worker run that add the failed-attachment count to the error,
 * cancelled and user-state values of AsyncCompletedEventArgs; the count can be set only through
 * the constructor.
 */
using System;
using System.ComponentModel;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Workers.EventArgs
{
    internal class CompletedWorkerArgs : AsyncCompletedEventArgs
    {
        #region Members

        #region Private
        private int failedAttachements;
        #endregion

        #region Public
        public int FailedAttachements
        {
            get { return failedAttachements; }
            private set { failedAttachements = value; }
        }
        #endregion

        #endregion

        #region Constructors
        public CompletedWorkerArgs(Exception error, bool cancelled, Object userState, int failedAttachements)
            : base(error, cancelled, userState)
        {
            FailedAttachements = failedAttachements;
        }
        #endregion
    }
}
