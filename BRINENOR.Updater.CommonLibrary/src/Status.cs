using System;
using System.ServiceModel;

namespace BRINENOR.Updater.CommonLibrary
{
    /// <summary>
    /// Process-wide singleton; Progress, CancellationPending and IsRunningUpdate are shared by
    /// every caller.
    /// </summary>
    public class Status
    {
        private static Status instance = new Status();

        private Status()
        {
        }

        public static Status Instance
        {
            get
            {
                if (instance == null)
                    instance = new Status();

                return instance;
            }
        }

        private int progress;

        public int Progress
        {
            get { return progress; }
            // Every assignment raises ProgressChanged, even if the value is unchanged. Handlers
            // run synchronously on the setting thread.
            set
            {
                progress = value;
                OnProgressChanged(value);
            }
        }

        public bool CancellationPending { get; set; }

        public bool IsRunningUpdate { get; set; }

        public delegate void ProgressChangedEventHandler(int progressPercentage);

        public event ProgressChangedEventHandler ProgressChanged;

        protected void OnProgressChanged(int currentProgress)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(currentProgress);
            }
        }
    }
}
