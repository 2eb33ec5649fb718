/*
 * Holds the cancellation flag and failed-attachment count shared between a running worker and its
 * caller, with every read and write taken under one lock. Cancel is the only way to set the flag,
 * and nothing in the class clears it again.
 */
namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Workers
{
    internal class WorkerAsyncContext
    {
        #region Members

        #region Private
        private readonly object sync = new object();
        private bool isCancelling = false;
        private int failedAttachements = 0;
        #endregion

        #region Public
        public bool IsCancelling
        {
            get
            {
                lock (sync)
                {
                    return isCancelling;
                }
            }
        }

        public int FailedAttachements
        {
            get
            {
                lock (sync)
                {
                    return failedAttachements;
                }
            }
            set
            {
                lock (sync)
                {
                    failedAttachements = value;
                }
            }
        }
        #endregion

        #endregion

        #region Methods

        #region Public
        /// <summary>
        /// Setting the flag and zeroing the count under the same lock means no reader sees
        /// cancellation alongside an old count.
        /// </summary>
        public void Cancel()
        {
            lock (sync)
            {
                isCancelling = true;
                failedAttachements = 0;
            }
        }
        #endregion

        #endregion
    }
}
