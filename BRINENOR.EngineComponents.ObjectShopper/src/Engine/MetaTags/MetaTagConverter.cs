/*
 * Converts PowerPoint presentations, either one file or every presentation file under a folder, by
 * opening each in the host PowerPoint application, tagging it, running it through the meta
 * presentation tag manager and saving it. ConvertAsync stores the settings and resets the counters
 * under a lock, then runs Convert on a thread-pool thread through the delegate's BeginInvoke.
 * CancelAsync sets a flag that the folder loop checks before each file. Progress messages and the
 * final summary are posted through an AsyncOperation, so ProgressChanged and Completed are raised
 * on the caller's synchronization context. Dispose closes the presentations recorded during
 * conversion.
 */
namespace BRINENOR.EngineComponents.ObjectShopper.Engine.MetaTags
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Runtime.Remoting.Messaging;
    using System.Text;
    using Configurations.Application;
    using Configurations.Application.Business;
    using Configurations.Application.Languages;
    using Configurations.Enums;
    using Configurations.Extensions;
    using Configurations.Models;
    using VSTOContrib.Extensions;
    using ObjectShopper.Business;
    using ObjectShopper.Engine.Workers;
    using ObjectShopper.Extensions.PPExtensions;
    using NLog;
    using Office = Microsoft.Office.Core;
    using PowerPoint = Microsoft.Office.Interop.PowerPoint;
    using CommonLibrary.Logging;

    public class MetaTagConverter
    {
        /// <summary>
        /// The out parameter carries the cancellation result, which ConverterCompletedCallback
        /// reads back through EndInvoke.
        /// </summary>
        private delegate void ConverterDelegate(AsyncOperation asyncOperation, WorkerAsyncContext asyncContext, out bool cancelled);

        public event EventHandler<EventArgs.ConverterProgressEventArgs> ProgressChanged;
        public event EventHandler<EventArgs.ConverterAsyncCompletedEventArgs> Completed;

        /// <summary>
        /// Progress line format: the file path first, then the localized status from
        /// ConvertToMetaAdminPresentation.
        /// </summary>
        private const string ConvertionStatusFormat = "{0}.........{1}";

        private readonly PowerPoint.Application _application;
        /// <summary>
        /// Holds the full paths recorded by ConvertPresentation. They are added with an exact-match
        /// check, but Dispose matches them against open presentations ignoring case.
        /// </summary>
        private readonly IList<string> _openedPresentations;
        /// <summary>
        /// Non-null only while a run is active; the completion callback sets it back to null, so
        /// CancelAsync does nothing between runs.
        /// </summary>
        private WorkerAsyncContext _asyncContext;
        private string _pathToConvert;
        private bool _convertMarkedAsFinalPresentation;
        private bool _isFolder;
        private bool _isRunning;
        private readonly object _sync = new object();
        /// <summary>
        /// The counters are reset in ConvertAsync and written only by the worker thread. The
        /// completion callback reads them after EndInvoke has returned.
        /// </summary>
        private int _succeededConversionCount;
        private int _failedConversionCount;
        private int _totalPresentationCount;
        private int _skippedConversionCount;
        private int _markedAsFinalPresentationCount;

        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Resolved once, when the type is initialized; the same strings also label the lines of
        /// the completion summary.
        /// </summary>
        private static readonly string ConvertSucceededMessage = Language.CurrentLanguage(ShopperType.PowerPoint, "CMConvertResults_Succeeded");
        private static readonly string ConvertFailedMessage = Language.CurrentLanguage(ShopperType.PowerPoint, "CMConvertResults_Failed");
        private static readonly string ConvertSkippedMessage = Language.CurrentLanguage(ShopperType.PowerPoint, "CMConvertResults_Skipped");
        private static readonly string ConvertResultsFound = Language.CurrentLanguage(ShopperType.PowerPoint, "CMConvertResults_Found");

        public MetaTagConverter()
        {
            _openedPresentations = new List<string>();
            // The `as` cast yields null when the configured application is not PowerPoint, and the
            // conversion and Dispose paths use this field without checking.
            _application = Configurations.Models.Settings.Instance.Application as PowerPoint.Application;
        }

        /// <summary>
        /// Gets a value indicating whether this converter is busy.
        /// </summary>
        /// <value>
        /// <c>true</c> if this converter is busy; otherwise, <c>false</c>.
        /// </value>
        public bool IsBusy
        {
            get
            {
                // Read without taking _sync.
                return _isRunning;
            }
        }

        /// <summary>
        /// Converts to metatags asynchronously.
        /// </summary>
        /// <param name="pathToConvert">The path to convert.</param>
        /// <param name="convertMarkedAsFinalPresentations">if set to <c>true</c> presentations marked as final are converted too.</param>
        public void ConvertAsync(string pathToConvert, bool convertMarkedAsFinalPresentations)
        {
            ConverterDelegate converterDelegate = Convert;
            AsyncCallback converterCallback = ConverterCompletedCallback;

            lock (_sync)
            {
                // A call made while a run is active is ignored without raising any event.
                if (_isRunning)
                    return;

                _pathToConvert = pathToConvert;
                _convertMarkedAsFinalPresentation = convertMarkedAsFinalPresentations;
                // GetAttributes throws for a path that does not exist. That happens before
                // anything is started, so the exception reaches the caller and _isRunning stays
                // false.
                _isFolder = (File.GetAttributes(_pathToConvert) & FileAttributes.Directory) == FileAttributes.Directory;

                _succeededConversionCount = 0;
                _failedConversionCount = 0;
                _totalPresentationCount = 0;
                _skippedConversionCount = 0;
                _markedAsFinalPresentationCount = 0;

                // Captures the calling thread's synchronization context; posts made through
                // asyncOp later run on it.
                AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(null);
                _asyncContext = new WorkerAsyncContext();
                bool cancelled;
                // The local out argument is not used. asyncOp is passed as the state so the
                // callback can retrieve it.
                converterDelegate.BeginInvoke(asyncOp, _asyncContext, out cancelled, converterCallback, asyncOp);
                // Set inside the lock, so the callback's reset, which also takes _sync, cannot run
                // before this assignment and be overwritten by it.
                _isRunning = true;
            }
        }

        public void CancelAsync()
        {
            lock (_sync)
            {
                if (_asyncContext == null)
                    return;
                // Cancellation is cooperative: a single-file conversion, or the file currently
                // being converted, always runs to the end.
                _asyncContext.Cancel();
            }
        }

        /// <summary>
        /// Closes all presentations opened by this converter.
        /// </summary>
        public void Dispose()
        {
            // close all opened presentations
            using (var presentations = _application.Presentations.WithComCleanup())
            {
                // The paths are copied into an array first, so the COM collection is not being
                // enumerated while presentations are closed.
                string[] fullNames = presentations.Resource.ComLinq<PowerPoint.Presentation>()
                                    .Where(pres => _openedPresentations.Contains(pres.FullName, StringComparer.OrdinalIgnoreCase))
                                    .Select(p => p.FullName).ToArray();

                foreach (var fullName in fullNames)
                {
                    _application.ClosePresentation(fullName);
                }
            }

            _openedPresentations.Clear();
        }

        private void Convert(AsyncOperation asyncOperation, WorkerAsyncContext asyncContext, out bool cancelled)
        {
            cancelled = false;

            int processedPresentationCount = 0;

            string message;
            int progress;

            if (!_isFolder)
            {
                // A file that is not a presentation reports zero found; the completion summary is
                // still posted with all counters at zero.
                if (!_pathToConvert.IsPresentation())
                {
                    FireProgressChanged(String.Format(ConvertResultsFound, 0), 0, asyncOperation);
                    return;
                }

                _totalPresentationCount = 1;
                FireProgressChanged(String.Format(ConvertResultsFound, 1), 0, asyncOperation);

                message = ConvertToMetaAdminPresentation(_pathToConvert, _convertMarkedAsFinalPresentation);
                FireProgressChanged(String.Format(ConvertionStatusFormat, _pathToConvert, message), 100, asyncOperation);
            }
            else
            {
                DirectoryInfo srcDirInfo = _pathToConvert.ToDirectory();
                // Searches all subfolders. The list is materialized so the total is known before
                // the loop computes percentages.
                var srcPresentations = srcDirInfo.EnumerateFiles("*.*", SearchOption.AllDirectories)
                                                 .Where(f => f.IsPresentation()).ToList();

                _totalPresentationCount = srcPresentations.Count();

                if (_totalPresentationCount == 0)
                {
                    FireProgressChanged(String.Format(ConvertResultsFound, 0), 0, asyncOperation);
                    return;
                }

                FireProgressChanged(String.Format(ConvertResultsFound, _totalPresentationCount), 0, asyncOperation);

                foreach (FileInfo srcFileInfo in srcPresentations)
                {
                    // Checked before each file; the break makes Convert return with cancelled set,
                    // which EndInvoke hands to the completion event.
                    if (asyncContext.IsCancelling)
                    {
                        cancelled = true;
                        break;
                    }

                    message = ConvertToMetaAdminPresentation(srcFileInfo.FullName, _convertMarkedAsFinalPresentation);
                    processedPresentationCount++;
                    // Integer percentage of files done, for example with 3 files: 33, 66, then
                    // 100. The zero-total case returned earlier, so there is no division by zero.
                    progress = (100 * processedPresentationCount) / _totalPresentationCount;

                    FireProgressChanged(String.Format(ConvertionStatusFormat, srcFileInfo.FullName, message), progress, asyncOperation);
                }
            }
        }

        private string ConvertToMetaAdminPresentation(string pathToConvert, bool convertMarkAsFinalPresentation)
        {
            // Maps the three-state result: null counts as skipped, false as failed and true as
            // succeeded.
            var isSuccessfullyConverted = ConvertPresentation(pathToConvert, convertMarkAsFinalPresentation);

            if (!isSuccessfullyConverted.HasValue)
            {
                _skippedConversionCount++;
                return ConvertSkippedMessage;
            }

            if (!isSuccessfullyConverted.Value)
            {
                _failedConversionCount++;
                return ConvertFailedMessage;
            }

            _succeededConversionCount++;
            return ConvertSucceededMessage;
        }

        /// <summary>
        /// Converts a presentation to metatags.
        /// </summary>
        /// <param name="filePath">path to the presentation to convert</param>
        /// <param name="convertMarkAsFinal">if set to <c>true</c> a presentation marked as final is converted too.</param>
        /// <returns>null if presentation is final and not to be converted; True if was successfully converted; False otherwise</returns>
        private bool? ConvertPresentation(string filePath, bool convertMarkAsFinal)
        {
            try
            {
                // The finally block revokes the filter on every exit, including the early returns
                // and exceptions.
                MessageFilter.Register();

                // Opens the file writable, as a titled presentation and without a window.
                using (var presentation = _application.Presentations.Open(filePath, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse).WithComCleanup())
                {
                    // A null resource counts as a failure.
                    if (null == presentation.Resource)
                        return false;

                    // Counted whether or not the presentation goes on to be converted.
                    if (presentation.Resource.Final)
                        _markedAsFinalPresentationCount++;

                    //skip final presentation if not to be converted
                    if (presentation.Resource.Final && !convertMarkAsFinal)
                    {
                        // Skipped final presentations are recorded too, so Dispose closes them as
                        // well.
                        if (!_openedPresentations.Contains(filePath))
                        {
                            _openedPresentations.Add(filePath);
                        }
                        return null;
                    }

                    // Cleared before tagging so the presentation can be edited and is saved as no
                    // longer final.
                    presentation.Resource.Final = false;

                    if (!_openedPresentations.Contains(filePath))
                    {
                        _openedPresentations.Add(filePath);
                    }

                    presentation.Resource.Tags.Add("AdminMetaPresentation", "AdminMetaPresentation");
                    ObjectShopper.Engine.MetaTags.MetaPresentationTagManager.Instance.ProcessPresentation(presentation.Resource);
                    // Saves in place. Any exception from opening, processing or saving is logged
                    // and counted as a failure.
                    presentation.Resource.Save();
                }

                return true;
            }
            catch (Exception e)
            {
                logger.LogExceptionTrace(e);
                return false;
            }
            finally
            {
                MessageFilter.Revoke();
            }
        }

        private void FireProgressChanged(string message, int progress, AsyncOperation asyncOperation)
        {
            var args = new Engine.MetaTags.EventArgs.ConverterProgressEventArgs(message, progress, null);
            // Post marshals the event to the captured context instead of raising it on the worker
            // thread.
            asyncOperation.Post(e => OnProgressChanged((Engine.MetaTags.EventArgs.ConverterProgressEventArgs)e), args);
        }

        private void ConverterCompletedCallback(IAsyncResult asyncResult)
        {
            // The IAsyncResult from a delegate BeginInvoke is an AsyncResult, which exposes the
            // original delegate needed for EndInvoke.
            var caller = (ConverterDelegate)((AsyncResult)asyncResult).AsyncDelegate;
            var asyncOp = (AsyncOperation)asyncResult.AsyncState;

            bool cancelled;
            caller.EndInvoke(out cancelled, asyncResult);

            lock (_sync)
            {
                // Cleared before the completion event is posted, so a Completed handler can start
                // a new run.
                _isRunning = false;
                _asyncContext = null;
            }

            StringBuilder summary = new StringBuilder();
            summary.AppendLine("-----------------------------");
            // The summary shows the total with the number of final presentations, then one line
            // each for succeeded, skipped and failed conversions.
            summary.AppendLine(String.Format("{0}: {1} ( {2}: {3} )", Language.CurrentLanguage(ShopperType.PowerPoint, "CMConvertResults_Total"), _totalPresentationCount, Language.CurrentLanguage(ShopperType.PowerPoint, "CMConvertResults_Final"), _markedAsFinalPresentationCount));

            summary.AppendLine(String.Format("{0}: {1}", ConvertSucceededMessage, _succeededConversionCount));
            summary.AppendLine(String.Format("{0}: {1}", ConvertSkippedMessage, _skippedConversionCount));
            summary.AppendLine(String.Format("{0}: {1}", ConvertFailedMessage, _failedConversionCount));

            var completedEventArgs = new Engine.MetaTags.EventArgs.ConverterAsyncCompletedEventArgs(null, cancelled, null, summary.ToString());

            // Ends the operation; no further posts are made through asyncOp after this.
            asyncOp.PostOperationCompleted(e => OnCompleted((Engine.MetaTags.EventArgs.ConverterAsyncCompletedEventArgs)e), completedEventArgs);
        }

        protected void OnProgressChanged(Engine.MetaTags.EventArgs.ConverterProgressEventArgs eventArgs)
        {
            // With no subscribers, the progress is dropped.
            if (ProgressChanged != null)
            {
                ProgressChanged(this, eventArgs);
            }
        }

        protected void OnCompleted(Engine.MetaTags.EventArgs.ConverterAsyncCompletedEventArgs eventArgs)
        {
            if (Completed != null)
            {
                Completed(this, eventArgs);
            }
        }
    }
}
