/*
 * Runs a directory search on a thread-pool thread and reports through events posted back to the
 * caller's synchronization context. SearchAsync creates an AsyncOperation and a new
 * SearchAsyncContext, starts SearchWorker through BeginInvoke and marks the instance busy.
 * SearchCompletedCallback later ends the delegate, clears the busy flag and context under the same
 * lock, and posts Completed. The worker visits the configured locations in order, lists each
 * directory tree with GetFilesSafe and hands every file that passes Filter to SearchFile, where
 * subclasses report hits through FireResultFoundCallback. CancelAsync only raises a flag on the
 * shared context, which the worker checks between locations and files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using NLog;
using BRINENOR.EngineComponents.Configurations.Application.Business;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.SearchEngine.Models;
using BRINENOR.EngineComponents.SearchEngine.Delegates;

namespace BRINENOR.EngineComponents.SearchEngine.Core
{
    /// <summary>
    /// Walks every configured location on a background thread and leaves filtering and matching of
    /// each file to a subclass. Events are posted to the context captured in SearchAsync.
    /// </summary>
    public abstract class SmartSearchBase
    {
        public delegate void ResultFoundHandler(object sender, ISearchResult eventArgs);

        public event ResultFoundHandler ResultFound;

        public delegate void SearchAsyncCompletedEventHandler(object sender, SearchAsyncCompletedEventArgs e);

        public event SearchAsyncCompletedEventHandler Completed;

        /// <summary>
        /// Does nothing when no handler is attached. It is reached only through the delegate posted
        /// by FireResultFoundCallback, so it runs on the captured context.
        /// </summary>
        protected virtual void OnResultFound(ISearchResult eventArgs)
        {
            if (this.ResultFound != null)
            {
                this.ResultFound(this.Sender, eventArgs);
            }
        }

        /// <summary>
        /// Reached only through PostOperationCompleted, so it runs once per search on the captured
        /// context.
        /// </summary>
        protected virtual void OnCompleted(SearchAsyncCompletedEventArgs eventArgs)
        {
            if (this.Completed != null)
            {
                this.Completed(this.Sender, eventArgs);
            }
        }

        /// <summary>
        /// Guards isRunning and asyncContext, which SearchAsync, CancelAsync and the completion
        /// callback touch from different threads.
        /// </summary>
        private readonly object sync = new object();

        public SmartSearchBase(ISearchConfig config)
        {
            this.SearchConfig = config;
        }

        private ISearchConfig searchConfig;

        public ISearchConfig SearchConfig 
        {
            get
            {
                return this.searchConfig;
            }
            set
            {
                this.searchConfig = value;
                // Any assignment, the constructor's included, marks the configuration changed
                // until the next SearchAsync call.
                this.ConfigChanged = true;
            }
        }

        public bool ConfigChanged { get; private set; }

        /// <summary>
        /// Set by every SearchAsync call, even one rejected as busy, and read when each event
        /// fires, so a running search may report a later caller's sender.
        /// </summary>
        public object Sender { get; private set; }

        private bool isRunning = false;

        public bool IsBusy { get { return this.isRunning; } }

        /// <summary>
        /// Null between runs, and while it is null CancelAsync does nothing.
        /// </summary>
        protected SearchAsyncContext asyncContext = null;

        public void SearchAsync(object sender)
        {

            this.Sender = sender;

            // Cleared before the busy check, so even a call rejected as busy resets it.
            this.ConfigChanged = false;

            SearchDelegate searchDelegate = this.SearchWorker;

            AsyncCallback completedCallback = this.SearchCompletedCallback;

            AsyncOperation asyncOp;

            bool cancelled;

            lock (this.sync)
            {
                if (this.isRunning)
                {
                    logger.LogDebugX("The current search operation is busy.");

                    return;
                }

                // Captures the current synchronization context, so SearchAsync should be called
                // from the thread that is to receive the events.
                asyncOp = AsyncOperationManager.CreateOperation(null);

                // Assigned before BeginInvoke so that the worker, subclasses and the completion
                // callback all see this run's context.
                this.asyncContext = new SearchAsyncContext();

                // The out value is never filled in here; it reaches SearchCompletedCallback only
                // through EndInvoke.
                searchDelegate.BeginInvoke(asyncOp, this.asyncContext, out cancelled, completedCallback, asyncOp);

                // Set after BeginInvoke but still inside the lock. A worker that ends at once
                // waits on the same lock in the callback, so this flag cannot overwrite its
                // clearing.
                this.isRunning = true;
            }
        }

        /// <summary>
        /// Only raises a flag, and restart comes back as the restart value of the Completed event.
        /// The worker stops at its next check, so a SearchFile call already under way runs on
        /// unless the subclass checks the context itself.
        /// </summary>
        public void CancelAsync(bool restart = false)
        {
            logger.LogDebugX("SmartSearch - Cancel preview");

            lock (this.sync)
            {
                if (this.asyncContext != null)
                {
                    this.asyncContext.Cancel(restart);
                }
            }
        }

        private void DebugValues()
        {
        }

        private void SearchWorker(AsyncOperation asyncOperation, SearchAsyncContext asyncContext, out bool cancelled)
        {
            logger.LogDebugX("Search Started");

            this.DebugValues();

            cancelled = false;

            try
            {
                foreach (var searchLocation in this.SearchConfig.SearchLocations)
                {
                    if (asyncContext.IsCancelling)
                    {
                        cancelled = true;
                        return;
                    }

                    // API locations have no directory: SearchFile gets a null file for them, and
                    // is not called for them at all in meta-tag searches.
                    if (searchLocation.IsApi)
                    {
                        if (!this.searchConfig.IsSearchMetaTag)
                        {
                            this.SearchFile(null, searchLocation, asyncOperation, asyncContext);
                        }
                    }
                    else
                    {
                        // When this returns cancelled, the flag is still set and the next check
                        // ends the worker. After the last location, its cancelled value stands as
                        // the worker's result.
                        this.SearchRepository(searchLocation, asyncOperation, asyncContext, out cancelled);
                    }
                }

            }
            catch (Exception ex)
            {
                // Swallowed so the completion callback still runs, and cancelled keeps whatever
                // value it had when the exception was thrown.
                logger.LogExceptionTrace(ex);
            }
        }

        private void SearchRepository(RepositoryItem repository, AsyncOperation asyncOperation, SearchAsyncContext asyncContext, out bool cancelled)
        {
            cancelled = false;

            var searchDir = repository.Path.ToDirectory();

            // A location whose directory is null or absent is skipped without any event.
            if (searchDir == null || !searchDir.Exists)
                return;

            try
            {
                // Lists the whole tree before any file is searched, so a cancel issued during
                // listing takes effect only after listing ends.
                var fileList = GetFilesSafe(searchDir);

                foreach (var file in fileList)
                {
                    if (asyncContext.IsCancelling)
                    {
                        cancelled = true;
                        return;
                    }

                    try
                    {
                        // Inside the per-file try, an exception from Filter or SearchFile is
                        // logged and the loop moves on to the next file.
                        if (!this.Filter(file))
                            continue;

                        this.SearchFile(file, repository, asyncOperation, asyncContext);
                    }
                    catch (Exception ex)
                    {
                        logger.LogExceptionTrace(ex);
                    }
                }

            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }
        }

        /// <summary>
        /// Walks the tree depth-first with an explicit stack instead of recursion. Subfolders are
        /// pushed in order and popped last-first, so siblings are visited in reverse of their
        /// listed order. A folder that throws is logged and skipped together with its unvisited
        /// subtree.
        /// </summary>
        internal static List<FileInfo> GetFilesSafe(DirectoryInfo root)
        {
            var files = new List<FileInfo>();
            var pending = new Stack<DirectoryInfo>();
            pending.Push(root);

            while (pending.Count > 0)
            {
                var dir = pending.Pop();

                try
                {
                    // Files are added before subfolders are listed. If GetDirectories throws, this
                    // folder's files are kept but its subfolders are lost.
                    files.AddRange(dir.GetFiles("*.*"));

                    foreach (var sub in dir.GetDirectories())
                    {
                        pending.Push(sub);
                    }
                }
                catch (Exception ex)
                {
                    logger.LogExceptionTrace(ex);
                }
            }

            return files;
        }

        /// <summary>
        /// Return false to skip a file; never called for API locations.
        /// </summary>
        protected abstract bool Filter(FileInfo file);

        /// <summary>
        /// file is null for API locations, so implementations must handle that case.
        /// </summary>
        protected abstract void SearchFile(FileInfo file, RepositoryItem repository, AsyncOperation asyncOperation, SearchAsyncContext asyncContext);

        protected void FireResultFoundCallback(ISearchResult eventArgs, AsyncOperation asyncOperation)
        {
            logger.LogDebugX("Result Found");

            // Delivered on the captured context, not on the worker thread.
            asyncOperation.Post((e) =>
            {
                this.OnResultFound((ISearchResult)e);
            }, eventArgs);
        }

        private void SearchCompletedCallback(IAsyncResult asyncResult)
        {
            logger.LogDebugX("Search Completed");

            // The cast to the remoting AsyncResult recovers the delegate that BeginInvoke was
            // called on, which EndInvoke below needs.
            SearchDelegate searchDelegate = ((System.Runtime.Remoting.Messaging.AsyncResult)asyncResult).AsyncDelegate as SearchDelegate;

            AsyncOperation asyncOp = asyncResult.AsyncState as AsyncOperation;

            // Read before the context is cleared below; reported as the restart flag of the
            // completion event.
            var bres = this.asyncContext.IsRestarting;

            bool cancelled = false;

            // Hands back the cancelled value the worker wrote, since the out argument passed to
            // BeginInvoke was never filled in.
            searchDelegate.EndInvoke(out cancelled, asyncResult);

            lock (this.sync)
            {
                // Cleared before completion is posted, so a Completed handler may call SearchAsync
                // again.
                this.isRunning = false;

                this.asyncContext = null;
            }

            // The error and user state are null, so handlers see only the cancelled and restart
            // flags.
            var e = new SearchAsyncCompletedEventArgs(null, cancelled, bres, null);

            // Ends the async operation, and nothing more can be posted through it after this.
            asyncOp.PostOperationCompleted((args) =>
            {
                this.OnCompleted((SearchAsyncCompletedEventArgs)args);

            }, e);
        }

        /// <summary>
        /// Its out bool matches SearchWorker, so BeginInvoke and EndInvoke carry the cancelled
        /// result between threads.
        /// </summary>
        private delegate void SearchDelegate(AsyncOperation asyncOperation, SearchAsyncContext asyncContext, out bool cancelled);

        private static Logger logger = LogManager.GetCurrentClassLogger();
    }
}
