/*
 * Searches the files under each of the query's locations on a background thread and reports
 * matching slides, documents or images to the caller's synchronization context. SearchAsync starts
 * SearchWorker through BeginInvoke under the sync lock, and the worker walks each repository,
 * choosing a slide, document or image search per file. Each of these searches posts its found
 * items through the shared AsyncOperation, which raises ResultFound. CancelAsync flags the shared
 * SearchAsyncContext, which the loops poll between locations, files and slides. When the worker
 * returns, SearchCompletedCallback ends the call, clears isRunning and the context under the lock,
 * and posts Completed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Application.Business;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.Configurations.Search.Models;
using BRINENOR.EngineComponents.OpenXML.Word;
using BRINENOR.EngineComponents.SearchEngine.Core;
using BRINENOR.EngineComponents.SearchEngine.Delegates;
using BRINENOR.EngineComponents.SearchEngine.Models;

namespace BRINENOR.EngineComponents.SearchEngine.Business
{
    /// <summary>
    /// The SmartSearch class.
    /// </summary>
    [Obsolete("", true)]
    public class SmartSearch
    {
        /// <summary>
        /// Delegate completed event handler.
        /// </summary>
        public delegate void SearchAsyncCompletedEventHandler(object sender, SearchAsyncCompletedEventArgs e);

        /// <summary>
        /// Delegate result found handler.
        /// </summary>
        public delegate void ResultFoundHandler(object sender, IEnumerable<FoundItem> eventArgsList);

        /// <summary>
        /// Delegate search.
        /// </summary>
        private delegate void SearchDelegate(AsyncOperation asyncOperation, SearchAsyncContext asyncContext, out bool cancelled);

        /// <summary>
        /// Initializes a new instance of the SmartSearch class.
        /// </summary>
        /// <param name="searchQuery"></param>
        public SmartSearch(SearchQuery searchQuery)
        {
            this.SearchQuery = searchQuery;
        }

        /// <summary>
        /// Gets/Sets the search query.
        /// </summary>
        public SearchQuery SearchQuery { get; set; }

        /// <summary>
        /// Gets a value indicating whether the current search operation is busy.
        /// </summary>
        public bool IsBusy { get { return this.isRunning; } }

        /// <summary>
        /// Gets the completed event handler.
        /// </summary>
        public event SearchAsyncCompletedEventHandler Completed;

        /// <summary>
        /// Gets the result found event handler.
        /// </summary>
        public event ResultFoundHandler ResultFound;

        /// <summary>
        /// Gets the sync object.
        /// </summary>
        private readonly object sync = new object();

        /// <summary>
        /// Gets the sender.
        /// </summary>
        public object Sender { get; private set; }

        /// <summary>
        /// Determines whether the search is running.
        /// </summary>
        private bool isRunning = false;

        /// <summary>
        /// The context for the async.
        /// </summary>
        private SearchAsyncContext asyncContext = null;

        /// <summary>
        /// void OnResultFound()
        /// </summary>
        /// <param name="eventArgsList"></param>
        protected virtual void OnResultFound(List<FoundItem> eventArgsList)
        {
            // Runs on the context captured by the AsyncOperation, because FireResultFoundCallback
            // posts it there; with no subscribers the found list is dropped.
            if (this.ResultFound != null)
            {
                // The stored Sender, not this instance, is passed as the sender of both events.
                this.ResultFound(this.Sender, eventArgsList);
            }
        }

        /// <summary>
        /// void OnSearchCompleted()
        /// </summary>
        protected virtual void OnCompleted(SearchAsyncCompletedEventArgs eventArgs)
        {
            if (this.Completed != null)
            {
                // Raised once per started search, after the worker has returned, whether it
                // finished, was cancelled or stopped on an exception.
                this.Completed(this.Sender, eventArgs);
            }
        }

        /// <summary>
        /// void SearchAsync()
        /// </summary>
        public void SearchAsync(object sender)
        {
            // Sender is set before the busy check, so a rejected call still replaces the sender
            // used by the search already running.
            this.Sender = sender;

            SearchDelegate searchDelegate = this.SearchWorker;

            AsyncCallback completedCallback = this.SearchCompletedCallback;

            AsyncOperation asyncOp;

            SearchAsyncContext asyncContext;

            bool cancelled;

            // The busy check and the start are done under one lock, so two concurrent calls cannot
            // both start a worker; the second only logs and returns, raising no event.
            lock (this.sync)
            {
                if (this.isRunning)
                {
                    logger.LogDebugX("The current search operation is busy.");
                    return;
                }

                // CreateOperation captures the calling thread's SynchronizationContext, so
                // ResultFound and Completed are raised there rather than on the worker thread.
                asyncOp = AsyncOperationManager.CreateOperation(null);
                asyncContext = new SearchAsyncContext();

                // Assigned before BeginInvoke, because a worker that ends at once reads it in
                // SearchCompletedCallback.
                this.asyncContext = asyncContext;

                // BeginInvoke runs SearchWorker on a thread-pool thread; the local cancelled
                // receives nothing here, the real value comes back through EndInvoke in
                // SearchCompletedCallback, which also gets asyncOp as its state.
                searchDelegate.BeginInvoke(asyncOp, asyncContext, out cancelled, completedCallback, asyncOp);
                // Set inside the lock: SearchCompletedCallback takes the same lock to clear the
                // flag, so a worker that ends at once cannot have its reset overwritten by this
                // line.
                this.isRunning = true;
            }
        }

        /// <summary>
        /// void CancelAsync()
        /// </summary>
        public void CancelAsync(bool restart = false)
        {
            logger.LogDebugX("SmartSearch - Cancel preview");

            // With no search running the context is null and the call does nothing; the restart
            // flag travels to Completed through IsRestarting.
            lock (this.sync)
            {
                if (this.asyncContext != null)
                {
                    this.asyncContext.Cancel(restart);
                }
            }
        }

        /// <summary>
        /// void SearchWorker()
        /// </summary>
        private void SearchWorker(AsyncOperation asyncOperation, SearchAsyncContext asyncContext, out bool cancelled)
        {
            // The out value must be assigned before any return; the catch below leaves it as last
            // set.
            cancelled = false;

            try
            {
                // Locations are searched in order, and cancellation is checked before each one.
                foreach (var searchLocation in SearchQuery.SearchLocations)
                {
                    if (asyncContext.IsCancelling)
                    {
                        cancelled = true;
                        return;
                    }

                    // Each repository overwrites cancelled; after a cancel inside a repository the
                    // check at the top of the next pass sets it to true again.
                    this.SearchRepository(searchLocation, asyncOperation, asyncContext, out cancelled);
                }
            }
            catch(Exception ex)
            {
                // Any exception that escapes a repository ends the whole search; Completed is
                // still raised afterwards.
                logger.LogExceptionTrace(ex);
            }
        }

        /// <summary>
        /// void SearchRepository()
        /// </summary>
        private void SearchRepository(RepositoryItem repository, AsyncOperation asyncOperation, SearchAsyncContext asyncContext, out bool cancelled)
        {
            cancelled = false;

            // A path that yields no directory, or one that does not exist, is skipped with no log
            // entry.
            var searchDir = repository.Path.ToDirectory();

            if (searchDir == null || !searchDir.Exists)
                return;

            try
            {
                // Lists the whole tree before searching any file. An unreadable folder or a file
                // that fails is logged and skipped; the rest of the repository is still searched.
                var fileList = SmartSearchBase.GetFilesSafe(searchDir);

                foreach (var file in fileList)
                {
                    if (asyncContext.IsCancelling)
                    {
                        cancelled = true;
                        return;
                    }

                    try
                    {
                        // Files failing the shopper-type filter are skipped; the rest go to
                        // ApplyAppropriateAction, which runs one of the three delegates chosen
                        // from the query's office application and shopper type. An exception from
                        // any file is logged and the loop goes on.
                        if (!file.Filter(SearchQuery.ShopperType))
                            continue;

                        //start search file
                        AppropriateAction.ApplyAppropriateAction(
                            SearchQuery.OfficeApplication,
                            SearchQuery.ShopperType,
                            slideDelegate: () => this.SearchPowerPointFile(file, repository, asyncOperation, asyncContext),
                            documentDelegate: () => this.SearchWordFile(file, repository, asyncOperation),
                            imageDelegate: () => this.SearchImageFile(file, repository, asyncOperation)
                        );
                    }
                    catch (Exception ex)
                    {
                        logger.LogExceptionTrace(ex);
                    }
                }

            }
            catch (Exception ex)
            {
                // Catches failures from listing the files, ending this repository only.
                logger.LogExceptionTrace(ex);
            }
        }

        /// <summary>
        /// void SearchPowerPointFile()
        /// </summary>
        /// <param name="file"></param>
        /// <param name="repository"></param>
        /// <param name="asyncOperation"></param>
        private void SearchPowerPointFile(FileInfo file, RepositoryItem repository, AsyncOperation asyncOperation, SearchAsyncContext asyncContext)
        {
            // The parser is built from the file path and the identifier derived from that path.
            var parser = OpenXML.Factory.ParserFactory.CreateInstance(file.FullName, file.FullName.GetIdentifier());

            // The cache entry must match both the repository and the identifier of its path; if
            // none matches, cache is null, reading CachePath throws, and the per-file catch in
            // SearchRepository logs it and moves to the next file.
            var cache = Settings.Instance.CacheRepositories.FirstOrDefault(
                (c) => { return c.Repository == repository.Repository && c.Identifier.Equals(repository.Path.GetIdentifier()); }
            );

            // For example, with cache path C:\Cache and file identifier abc, the parsed data is
            // kept in C:\Cache\abc.xml.
            var cachePath = cache.CachePath + @"\" + file.FullName.GetIdentifier() + ".xml";

            // Parsing happens only when the cached XML cannot be read; the result is then written
            // back so later searches load it instead.
            if (!parser.Deserialize(cachePath))
            {
                parser.Parse();
                parser.Serialize(cachePath);
            }

            var foundList = new List<FoundItem>();

            var weight = 0;

            // MetaTag search.
            Guid guidSearchQuery = Guid.Empty;

            // Meta-tag mode applies only when there is exactly one term and its key parses as a
            // Guid; with two terms, or one that is not a Guid, normal text search is used.
            var metaSource = SearchQuery.Terms.Count == 1 && Guid.TryParse(SearchQuery.Terms.ElementAt(0).Key, out guidSearchQuery);

            // if search for meta tag and meta tag is not set on source then skip
            if (metaSource && !parser.IsAdminMetaSource)
                return;

            // On cancel the loop breaks and any slides already found are still reported below.
            foreach (SlideData slide in parser.MetaData)
            {
                if (asyncContext.IsCancelling)
                {
                    break;
                }

                if (metaSource)
                {
                    // Guid.ToString gives the lowercase hyphenated form, so LinkMetaTag must match
                    // it exactly; meta-tag hits keep weight 0.
                    if (guidSearchQuery.ToString().Equals(slide.LinkMetaTag))
                    {
                        logger.LogDebugX("SmartSearch - Found slide with meta tag: " + slide.Id);
                        foundList.Add(new FoundItem(file.FullName, repository, weight, slide.Id));
                    }
                }
                else
                {
                    // Title, then description, then content are tried; the first field with a
                    // positive weight adds the slide and continue skips the rest, so each slide is
                    // reported at most once.
                    if ((SearchQuery.SearchIn & SearchBoxEnum.Title) == SearchBoxEnum.Title)
                    {
                        weight = this.SearchText(slide.Title, SearchQuery.Terms);
                        if (weight > 0)
                        {
                            logger.LogDebugX("SmartSearch - Found slide: " + slide.Id);
                            foundList.Add(new FoundItem(file.FullName, repository, weight, slide.Id));
                            continue;
                        }
                    }

                    if ((SearchQuery.SearchIn & SearchBoxEnum.Description) == SearchBoxEnum.Description)
                    {
                        weight = this.SearchText(slide.RawDescription, SearchQuery.Terms);
                        if (weight > 0)
                        {
                            logger.LogDebugX("SmartSearch - Found slide: " + slide.Id);
                            foundList.Add(new FoundItem(file.FullName, repository, weight, slide.Id));
                            continue;
                        }
                    }

                    if ((SearchQuery.SearchIn & SearchBoxEnum.Content) == SearchBoxEnum.Content)
                    {
                        weight = this.SearchText(slide.Content, SearchQuery.Terms);
                        if (weight > 0)
                        {
                            logger.LogDebugX("SmartSearch - Found slide: " + slide.Id);
                            foundList.Add(new FoundItem(file.FullName, repository, weight, slide.Id));
                            continue;
                        }
                    }
                }
            }

            // No ResultFound event is raised for a file with no hits.
            if (foundList.Count == 0)
                return;

            // All hits of one presentation go out in a single posted list.
            this.FireResultFoundCallback(foundList, asyncOperation);
        }

        /// <summary>
        /// void SearchWordFile()
        /// </summary>
        /// <param name="file"></param>
        /// <param name="repository"></param>
        /// <param name="asyncOperation"></param>
        private void SearchWordFile(FileInfo file, RepositoryItem repository, AsyncOperation asyncOperation)
        {
            // Documents are reported as a single item with slide index 0.
            var weight = 0;

            // File name, then description, then document body are tried, each only if selected in
            // SearchIn; the first positive weight reports the document and returns, so later
            // fields are not read.
            if ((SearchQuery.SearchIn & SearchBoxEnum.Name) == SearchBoxEnum.Name)
            {
                weight = this.SearchText(file.Name, SearchQuery.Terms);
                if (weight > 0)
                {
                    logger.LogDebugX("SmartSearch - Found document: " + Path.GetFileNameWithoutExtension(file.FullName));

                    this.FireResultFoundCallback(
                        new List<FoundItem>() { new FoundItem(file.FullName, repository, weight, 0) },
                        asyncOperation);

                    return;
                }
            }

            if ((SearchQuery.SearchIn & SearchBoxEnum.Description) == SearchBoxEnum.Description)
            {
                // WordXml reads the document itself and scores it with this class's SearchText, so
                // the same term weighting applies.
                weight = WordXml.SearchDescription(file, SearchQuery.Terms, this.SearchText);
                if (weight > 0)
                {
                    logger.LogDebugX("SmartSearch - Found document: " + Path.GetFileNameWithoutExtension(file.FullName));

                    this.FireResultFoundCallback(
                        new List<FoundItem>() { new FoundItem(file.FullName, repository, weight, 0) },
                        asyncOperation);

                    return;
                }
            }

            if ((SearchQuery.SearchIn & SearchBoxEnum.Content) == SearchBoxEnum.Content)
            {
                weight = WordXml.SearchDocument(file, SearchQuery.Terms, this.SearchText);
                if (weight > 0)
                {
                    logger.LogDebugX("SmartSearch - Found document: " + Path.GetFileNameWithoutExtension(file.FullName));
                    
                    this.FireResultFoundCallback(
                        new List<FoundItem>() { new FoundItem(file.FullName, repository, weight, 0) }, 
                        asyncOperation);

                    return;
                }
            }
        }

        /// <summary>
        /// void SearchImageFile()
        /// </summary>
        private void SearchImageFile(FileInfo file, RepositoryItem repository, AsyncOperation asyncOperation)
        {
            // The image name and the Comment value derived from its full path are joined by a
            // space and searched as one string.
            var weight = this.SearchText(file.Name + " " + file.FullName.Comment(), SearchQuery.Terms);
            if (weight > 0)
            {
                this.FireResultFoundCallback(
                    new List<FoundItem>() { new FoundItem(file.FullName, repository, weight, 0) },
                    asyncOperation);
            }
        }

        /// <summary>
        /// int SearchText()
        /// </summary>
        /// <param name="textToSearch"></param>
        /// <param name="terms"></param>
        /// <returns></returns>
        private int SearchText(string textToSearch, Dictionary<string, int> terms)
        {
            // Null or empty text scores 0, which every caller treats as no match.
            if (String.IsNullOrEmpty(textToSearch))
                return 0;

            // Terms are tried in ascending weight, so the lowest weight among matching terms is
            // returned: with terms red=3 and car=1, the text red car returns 1. A matching term of
            // weight 0 counts as no match.
            foreach (var term in terms.OrderBy(term => term.Value))
            {
                if (this.SearchField(textToSearch, term.Key))
                {
                    return term.Value;
                }
            }

            return 0;
        }

        /// <summary>
        /// bool SearchField()
        /// </summary>
        /// <param name="text"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        private bool SearchField(string text, string field)
        {
            // With MatchCase set, the one-argument IndexOf compares by the current culture;
            // otherwise the comparison is ordinal and ignores case. An empty term is found at
            // index 0 and always matches.
            var indexOf = SearchQuery.MatchCase ? text.IndexOf(field) : text.IndexOf(field, StringComparison.OrdinalIgnoreCase);

            return (indexOf >= 0);
        }

        /// <summary>
        /// Fire result found callback.
        /// </summary>
        private void FireResultFoundCallback(List<FoundItem> eventArgsList, AsyncOperation asyncOperation)
        {
            // Post marshals the list to the context captured in SearchAsync, where OnResultFound
            // raises the event; the worker does not wait for it.
            asyncOperation.Post((e) =>
            {
                this.OnResultFound((List<FoundItem>)e);
            }, eventArgsList);
        }

        /// <summary>
        /// void SearchCompletedCallback()
        /// </summary>
        private void SearchCompletedCallback(IAsyncResult asyncResult)
        {
            // The remoting AsyncResult exposes the delegate that was started, which EndInvoke must
            // be called on.
            SearchDelegate searchDelegate = ((System.Runtime.Remoting.Messaging.AsyncResult)asyncResult).AsyncDelegate as SearchDelegate;

            AsyncOperation asyncOp = asyncResult.AsyncState as AsyncOperation;

            bool cancelled = false;

            // IsRestarting is read before the context is cleared below; it was assigned before
            // BeginInvoke, so it is set here.
            var bres = this.asyncContext.IsRestarting;

            // EndInvoke gives back the worker's out value for cancelled.
            searchDelegate.EndInvoke(out cancelled, asyncResult);

            lock (this.sync)
            {
                // From here a new SearchAsync call may start, possibly before this search's
                // Completed is raised.
                this.isRunning = false;
                this.asyncContext = null;
            }

            // The restart flag read above is passed on, with no error and no user state.
            var e = new SearchAsyncCompletedEventArgs(null, cancelled, bres, null);

            // PostOperationCompleted raises Completed on the captured context and ends the
            // AsyncOperation, so nothing more may be posted through it.
            asyncOp.PostOperationCompleted((args) =>
            {
                this.OnCompleted((SearchAsyncCompletedEventArgs)args);
            }, e);

        }

        /// <summary>
        /// One static logger is shared by all instances.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
    }
}
