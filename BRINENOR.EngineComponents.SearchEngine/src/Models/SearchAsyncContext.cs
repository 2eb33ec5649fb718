/*
 * Cancellation state shared between a search's caller and the search loops, with each read and
 * write of the flags taken under one lock.
 */
namespace BRINENOR.EngineComponents.SearchEngine.Models
{
    public class SearchAsyncContext
    {
        private readonly object sync = new object();
        private bool isCancelling = false;
        private bool isRestarting = false;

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

        public bool IsRestarting
        {
            get
            {
                lock (sync)
                {
                    return isRestarting;
                }
            }
        }

        /// <summary>
        /// Both flags are set under one lock, so a reader never sees a restart without a cancel.
        /// Nothing in this class clears them again, so cancelling ends the context's use.
        /// </summary>
        public void Cancel(bool restart = false)
        {
            lock (sync)
            {
                isCancelling = true;
                isRestarting = restart;
            }
        }
    }
}
