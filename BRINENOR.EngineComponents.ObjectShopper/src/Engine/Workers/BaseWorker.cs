/*
 * Runs a subclass's DoWork on a thread-pool thread through an asynchronous delegate call.
 * ProgressChanged and Completed are raised through an AsyncOperation on the context captured when
 * Start ran. The sync lock guards isRunning, asyncContext and cntProcess, which both the worker
 * thread and that context touch. cntProcess counts progress reports posted but not yet handled,
 * and the completion callback waits for it to reach zero, so Completed is posted only after every
 * report has been handled. Cancel only sets a flag on the WorkerAsyncContext, so DoWork must poll
 * that flag to stop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Workers.EventArgs;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Workers
{
    internal abstract class BaseWorker
    {
        #region Member's Variables

        private readonly object sync = new object();
        private bool isRunning = false;
        protected WorkerAsyncContext asyncContext = null;
        /// <summary>
        /// Raised in PublishProgress before each post and lowered in OnProgressChanged after the
        /// handlers have run.
        /// </summary>
        private int cntProcess = 0;

        #endregion Member's Variables

        #region Events

        public event ProgressChangedHandler ProgressChanged;
        public event CompletedHandler Completed;

        #endregion Events

        #region Constructor

        private IEnumerable<BaseData> favorites;
        protected MultipageArgs multiPage;
        /// <summary>
        /// A null paramMultipage is replaced with the all-in-one-page setup, so multiPage is never
        /// null for subclasses. favorites is kept as given and may be null.
        /// </summary>
        public BaseWorker(IEnumerable<BaseData> favorites, MultipageArgs paramMultipage = null)
        {
            this.favorites = favorites;
            if (null == paramMultipage)
            {
                paramMultipage = MultipageArgs.InitAllInOnePage();
            }
            multiPage = paramMultipage;
        }

        #endregion Constructor

        #region Public Methods

        public bool IsBusy
        {
            get
            {
                return isRunning;
            }
        }

        /// <summary>
        /// Starts a run unless one is already going, in which case it does nothing. The
        /// AsyncOperation is passed both as an argument and as callback state, so
        /// WorkerCompletedCallback can post completion to the same context. Each run gets a new
        /// WorkerAsyncContext.
        /// </summary>
        public void Start()
        {
            var dg = new BaseWorkerDelegate(DoWork);
            var cb = new AsyncCallback(WorkerCompletedCallback);

            bool isLocked = false;

            try
            {
                Monitor.Enter(sync, ref isLocked);
                if (isRunning)
                    return;

                var async = AsyncOperationManager.CreateOperation(null);

                asyncContext = new WorkerAsyncContext();
                bool cancelled;
                dg.BeginInvoke(async, asyncContext, out cancelled, cb, async);
                // Set while sync is still held. The completion callback takes sync before clearing
                // the flag, so it cannot clear it first, even if DoWork ends at once.
                isRunning = true;
            }
            finally
            {
                if (isLocked) Monitor.Exit(sync);
            }
        }

        /// <summary>
        /// Does nothing when no run is active, since asyncContext is null then.
        /// </summary>
        public void Cancel()
        {
            bool isLocked = false;

            try
            {
                Monitor.Enter(sync, ref isLocked);
                if (asyncContext == null)
                    return;

                asyncContext.Cancel();
            }
            finally
            {
                if (isLocked) Monitor.Exit(sync);
            }
        }

        #endregion Public Methods

        #region Protected Methods

        protected abstract void DoWork(AsyncOperation asyncOperation, WorkerAsyncContext asyncContext, out bool cancelled);

        /// <summary>
        /// Counting before posting keeps cntProcess above zero until the handler for this report
        /// has run.
        /// </summary>
        protected void PublishProgress(WorkerProgressArgs eventArgs, AsyncOperation asyncOperation)
        {


            bool isLocked = false;

            try
            {
                Monitor.Enter(sync, ref isLocked);
                ++cntProcess;
            }
            finally
            {
                if (isLocked) Monitor.Exit(sync);
            }
            asyncOperation.Post(state =>
                                    {
                                        OnProgressChanged((WorkerProgressArgs) state);
                                    }, eventArgs);
        }

        /// <summary>
        /// Returns true when a favorite has an equal Identifier and the same Id. For identifier "a"
        /// and id 5, only an entry matching both counts. Null or empty favorites give false.
        /// </summary>
        protected bool IsFavorite(string identifier, int id)
        {
            if (favorites == null || favorites.Count() == 0)
                return false;

            return favorites.FirstOrDefault(data => data.Identifier.Equals(identifier) && data.Id == id) != null;
        }

        #endregion Protected Methods

        #region Inner Workings

        /// <summary>
        /// Spins until every posted progress report is handled, then calls EndInvoke to get the
        /// cancelled flag. An exception from DoWork is caught here and passed on as the error in
        /// CompletedWorkerArgs rather than thrown.
        /// </summary>
        private void WorkerCompletedCallback(IAsyncResult asyncResult)
        {
            do
            {

            } while (cntProcess > 0);
            var worker = (BaseWorkerDelegate)((AsyncResult)asyncResult).AsyncDelegate;
            var async = (AsyncOperation)asyncResult.AsyncState;
            bool cancelled = false;
            Exception error = null;
            try
            {
                worker.EndInvoke(out cancelled, asyncResult);
            }
            catch (Exception ex)
            {
                error = ex;
            }

            // FailedAttachements is read here, before asyncContext is cleared below.
            var completedArgs = new CompletedWorkerArgs(error, cancelled, null, asyncContext.FailedAttachements);

            bool isLocked = false;

            try
            {
                Monitor.Enter(sync, ref isLocked);
                // Clearing the state before posting Completed lets IsBusy read false and a new
                // Start begin, even before the Completed handlers run.
                isRunning = false;
                asyncContext = null;
            }
            finally
            {
                if (isLocked) Monitor.Exit(sync);
            }

            // PostOperationCompleted ends the AsyncOperation, so it accepts no more posts after
            // this.
            async.PostOperationCompleted(state =>
                                             {
                                                 OnCompleted((CompletedWorkerArgs)state);
                                             }, completedArgs);
        }

        private void OnProgressChanged(WorkerProgressArgs eventArgs)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, eventArgs);
            }
            bool isLocked = false;

            try
            {
                Monitor.Enter(sync, ref isLocked);
                --cntProcess;
            }
            finally
            {
                if (isLocked) Monitor.Exit(sync);
            }

        }

        private void OnCompleted(CompletedWorkerArgs eventArgs)
        {
            if (Completed != null)
            {
                Completed(this, eventArgs);
            }
        }

        #endregion Inner Workings

        #region Delegates

        /// <summary>
        /// Matches DoWork's signature so BeginInvoke and EndInvoke can carry the out cancelled
        /// flag.
        /// </summary>
        private delegate void BaseWorkerDelegate(AsyncOperation asyncOperation, WorkerAsyncContext asyncContext, out bool cancelled);
        public delegate void ProgressChangedHandler(object sender, WorkerProgressArgs progressArgs);
        public delegate void CompletedHandler(object sender, CompletedWorkerArgs completedArgs);

        #endregion Delegates
    }
}
