/*
 * Runs an update job on a BackgroundWorker and passes its lifecycle and progress on to listeners
 * as events. StartTransfer builds a fresh worker and starts it. The worker raises UpdateStarted
 * and then calls the subclass's Execute on a worker thread, and completion is handed to the
 * subclass's RunWorkerCompleted. Transfer progress arrives at TransferProgressChanged, which
 * places it inside the current milestone's range and raises ProgressChanged again. Cancellation is
 * cooperative: CancelUpdate sets the shared Status flag and asks the worker to stop, and long
 * steps such as TransferFilelistXml poll CancellationPending.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BRINENOR.Updater.CommonLibrary;
using BRINENOR.Updater.CommonLibrary.Encryption;
using BRINENOR.Updater.CommonLibrary.FileTransferObjects;
using BRINENOR.Updater.CommonLibrary.Logging;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;

namespace BRINENOR.Updater.ClientLibrary
{
    public abstract class ClientBaseSync
    {
        /// <summary>
        /// Points at the shared Status.Instance, so every subclass writes its progress and cancel
        /// flag into the same object.
        /// </summary>
        protected Status status = Status.Instance;

        public abstract void StartUpdater(ITransferParam argument, bool isScheduled = false);
        public abstract void StartUpdater(bool isScheduled);

        protected abstract void Execute(DoWorkEventArgs e);
        protected abstract void RunWorkerCompleted(RunWorkerCompletedEventArgs e);

        /// <summary>
        /// TransferProgressChanged reads Current, so the subclass must have moved the iterator onto
        /// a milestone before it forwards any progress with a maximum.
        /// </summary>
        protected abstract IEnumerator<ProgressMileStoneConfig.ProgressMileStoneItem> ProgressIterator { get;}
        /// <summary>
        /// Scheduled run
        /// </summary>
        protected abstract bool IsScheduledRun { get; }

        /// <summary>
        /// Called only when the event's Maximum is above zero; the result is added to the current
        /// milestone's MileStoneStart, so it is an offset within that milestone.
        /// </summary>
        protected abstract int CalculateCurrentProgressValue(TransferProgressEventArgs e);

        public event Action UpdateStarted;

        public event EventHandler<UpdateCompletedEventArgs> UpdateFinished;
        public event EventHandler<TransferProgressEventArgs> ProgressChanged;

        /// <summary>
        /// Runs on the worker thread, so UpdateStarted handlers run there and not on the thread
        /// that called StartTransfer.
        /// </summary>
        private void UpdaterBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            OnUpdateStarted();
            Execute(e);
        }

        private void UpdaterBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            RunProgressChanged(e);
        }

        private void UpdaterBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RunWorkerCompleted(e);
        }


        /// <summary>
        /// Stores the percentage the worker reports in the shared Status; overrides can add their
        /// own reporting.
        /// </summary>
        protected virtual void RunProgressChanged(ProgressChangedEventArgs e)
        {
            status.Progress = e.ProgressPercentage;
        }

        /// <summary>
        /// Handlers run on whichever thread calls this, which during a transfer is the worker
        /// thread.
        /// </summary>
        protected void OnProgressChanged(TransferProgressEventArgs args)
        {
            if (ProgressChanged != null)
                ProgressChanged(this, args);
        }

        /// <summary>
        /// Each call replaces the worker, so IsRunning and CancellationPending then describe the
        /// newest run; settings reaches Execute as e.Argument.
        /// </summary>
        protected void StartTransfer(ITransferParam settings)
        {
            InitBackGroundWorker();
            //this next statement will call the UpdaterBackgroundWorker_DoWork method
            updaterBackgroundWorker.RunWorkerAsync(settings);
        }

        protected void InitBackGroundWorker()
        {
            updaterBackgroundWorker = new BackgroundWorker();
            updaterBackgroundWorker.DoWork += UpdaterBackgroundWorker_DoWork;
            updaterBackgroundWorker.ProgressChanged += UpdaterBackgroundWorker_ProgressChanged;
            updaterBackgroundWorker.RunWorkerCompleted += UpdaterBackgroundWorker_RunWorkerCompleted;
            updaterBackgroundWorker.WorkerReportsProgress = true;
            updaterBackgroundWorker.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// Returns false before any worker exists, so checks made outside a run never report a
        /// cancellation.
        /// </summary>
        protected bool CancellationPending
        {
            get { return (updaterBackgroundWorker != null) && (updaterBackgroundWorker.CancellationPending); }
        }

        protected void OnUpdateStarted()
        {
            if (UpdateStarted != null)
                UpdateStarted();
        }

        protected void OnUpdateFinished(UpdateCompletedEventArgs args)
        {
            if (UpdateFinished != null)
                UpdateFinished(this, args);
        }

        /// <summary>
        /// Downloads the single given file from the command folder to the temp folder. It returns
        /// false if cancellation is pending before the download starts, and throws
        /// InvalidOperationException if the transfer reports errors. The using block disposes the
        /// transferer on every path.
        /// </summary>
        protected bool TransferFilelistXml(ConnectionSettings connectionsettings,
                                           UpdaterFile filelistXMLfromSource)
        {
            using (var transferer = new FiletransfererFactory().CreateTransferer(connectionsettings,
                                                                                 FileTransferObjects.PathType.
                                                                                     CommandFolder,
                                                                                 FileTransferObjects.PathType.
                                                                                     TempFolder,false))
            {
                transferer.TransferFileList = new List<UpdaterFile> {filelistXMLfromSource};
                if (CancellationPending)
                {
                    return false;
                }
                SharedLogger.Instance.WriteInfo(string.Format("Download filelist.xml started from {0}.",
                                                              connectionsettings.ConnectionDisplayName));
                transferer.DownloadTransfer();
                if (transferer.HasErrors)
                {
                    SharedLogger.Instance.WriteError(string.Format("Failed to download filelist.xml from {0}. Details: {1}",
                                                                   connectionsettings.ConnectionDisplayName,transferer.ErrorMessages));
                    throw new InvalidOperationException(string.Format("Failed to download filelistxml from {0}. Details: {1}",
                                                                      connectionsettings.ConnectionDisplayName,
                                                                      transferer.ErrorMessages));
                }
                SharedLogger.Instance.WriteInfo(string.Format("Download filelist.xml completed from {0} ",
                                                              connectionsettings.ConnectionDisplayName));
            }
            return true;
        }


        /// <summary>
        /// This overload carries only a message at Main level; the next one also carries a value
        /// measured against ProgressMileStoneConfig.ProgressMaxValue.
        /// </summary>
        protected TransferProgressEventArgs CreateMainProgressEventArgs(string message, bool update = false)
        {
            return new TransferProgressEventArgs(message, IsScheduledRun, TransferProgressLevel.Main, update);
        }
        protected TransferProgressEventArgs CreateMainProgressEventArgs(string message, int progressValue, bool update = false)
        {
            return new TransferProgressEventArgs(message, progressValue, ProgressMileStoneConfig.ProgressMaxValue, IsScheduledRun, TransferProgressLevel.Main, update);
        }

        /// <summary>
        /// A Progress-level message with no value, used for detail text lines.
        /// </summary>
        protected TransferProgressEventArgs CreateProgressEventArgs(string message = "")
        {
            return new TransferProgressEventArgs(message, IsScheduledRun, TransferProgressLevel.Progress, false);
        }

        protected void TransferProgressChanged(object sender, TransferProgressEventArgs e)
        {
            // Every incoming event is logged, whether or not it carries a value.
            SharedLogger.Instance.WriteInfo(e.ToString());

            // Events with a positive maximum are rescaled: if the milestone starts at 40 and
            // CalculateCurrentProgressValue returns 5, listeners receive 45 out of
            // ProgressMaxValue, keeping the event's level.
            if (e.Maximum>0)
            {
                var progressValue = CalculateCurrentProgressValue(e);
                //report the current progress %
                OnProgressChanged(new TransferProgressEventArgs(e.Message, ProgressIterator.Current.MileStoneStart + progressValue, ProgressMileStoneConfig.ProgressMaxValue, IsScheduledRun, e.Level, false));
                //check if there is any  specific message to report
                var displayText = !string.IsNullOrEmpty(ProgressIterator.Current.DisplayText)
                                      ? string.Format(ProgressIterator.Current.DisplayText, e.Value, e.Maximum)
                                      : string.Empty;

                if (!string.IsNullOrEmpty(displayText))
                {
                    //update the current message ui
                    OnProgressChanged(new TransferProgressEventArgs(displayText, IsScheduledRun, TransferProgressLevel.Progress, false));
                }

            }
            else
            {
                // Events without a maximum are passed on with their message, level and Update flag
                // but no value.
                OnProgressChanged(new TransferProgressEventArgs(e.Message, IsScheduledRun, e.Level, e.Update));
            }
        }

        /// <summary>
        /// True only while the worker is busy, from RunWorkerAsync until its completion handling
        /// ends.
        /// </summary>
        public bool IsRunning
        {
            get { return updaterBackgroundWorker != null && updaterBackgroundWorker.IsBusy; }
        }

        /// <summary>
        /// Does nothing when no run is active. The worker stops only when Execute or
        /// TransferFilelistXml notices CancellationPending.
        /// </summary>
        public void CancelUpdate()
        {
            if (IsRunning)
            {
                SharedLogger.Instance.WriteInfo("Cancel requested.");
                status.CancellationPending = true;
                updaterBackgroundWorker.CancelAsync();
            }
        }

        /// <summary>
        /// Stays null until the first InitBackGroundWorker call; the null checks in
        /// CancellationPending and IsRunning depend on this.
        /// </summary>
        private BackgroundWorker updaterBackgroundWorker;
    }
}
