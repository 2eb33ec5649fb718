/*
 * Runs a keyword search over the files in configured repository folders on a background thread,
 * and reports progress, hits and completion through events posted to the synchronization context
 * captured when the search started. SearchAsync starts SearchWorker through an asynchronous
 * delegate call and keeps a per-run context that CancelSearchAsync flags. The worker walks each
 * repository, filters its files, hands each file to a PowerPoint, Word or image search, and posts
 * progress and found items through the captured AsyncOperation. SearchCompletedCallback then ends
 * the call, clears the running state under the shared lock and posts the completed event with the
 * cancellation flag. A start while a run is active is logged and ignored.
 */
using System;
using System.Collections.Generic;
using IO = System.IO;

namespace BRINENOR.EngineComponents.SearchEngine.Business {
    /// <summary>
    /// Marked obsolete as an error, so any code that references this class fails to compile.
    /// </summary>
    [Obsolete("Deprecated", true)]
    public class Search {
        private System.ComponentModel.AsyncCompletedEventHandler onSearchCompleted;
        /// <summary>
        /// Guards isRunning and asyncContext between the thread that starts or cancels a run and
        /// the completion callback that clears them.
        /// </summary>
        readonly object sync = new Object();

        private EventHandler<SearchEngine.Delegates.SearchProgressChangedEventArgs> onSearchProgressChanged;
        private SearchEngine.Delegates.FoundHandler onFound;
        private SearchEngine.Delegates.CancelSearchHandler onCancel;
    	private SearchEngine.Models.SearchQuery searchQuery;
        /// <summary>
        /// Per-run cancellation context. It is non-null only from a start until the run ends, and
        /// the worker polls it through this field rather than through its parameter.
        /// </summary>
        private SearchEngine.Models.SearchAsyncContext asyncContext = null;
        /// <summary>
        /// Set by the worker at the start of each run. Every Post call uses it, so progress and
        /// found events reach the context captured by SearchAsync.
        /// </summary>
        private System.ComponentModel.AsyncOperation searchAsyncOperation = null;
        private bool isRunning = false;

        /// <summary>
        /// Each event keeps its handlers in a private field by combining or removing delegates, and
        /// the matching On method invokes that field.
        /// </summary>
        public event System.ComponentModel.AsyncCompletedEventHandler SearchCompleted {
            add { onSearchCompleted = (System.ComponentModel.AsyncCompletedEventHandler)System.Delegate.Combine(onSearchCompleted, value); }
            remove { onSearchCompleted = (System.ComponentModel.AsyncCompletedEventHandler)System.Delegate.Remove(onSearchCompleted, value); }
        }

        public event EventHandler<SearchEngine.Delegates.SearchProgressChangedEventArgs> SearchProgressChanged {
            add { onSearchProgressChanged = (EventHandler<SearchEngine.Delegates.SearchProgressChangedEventArgs>)System.Delegate.Combine(onSearchProgressChanged, value); }
            remove { onSearchProgressChanged = (EventHandler<SearchEngine.Delegates.SearchProgressChangedEventArgs>)System.Delegate.Remove(onSearchProgressChanged, value); }
        }

        public event SearchEngine.Delegates.FoundHandler Found {
            add { onFound = (SearchEngine.Delegates.FoundHandler)System.Delegate.Combine(onFound, value); }
            remove { onFound = (SearchEngine.Delegates.FoundHandler)System.Delegate.Remove(onFound, value); }
        }
        
        public event SearchEngine.Delegates.CancelSearchHandler Cancel {
            add { onCancel = (SearchEngine.Delegates.CancelSearchHandler)System.Delegate.Combine(onCancel, value); }
            remove { onCancel = (SearchEngine.Delegates.CancelSearchHandler)System.Delegate.Remove(onCancel, value); }
        }

        public SearchEngine.Models.SearchQuery SearchQuery { get => searchQuery; set => searchQuery = value; }

       	/// <summary>
       	/// True from a successful start until the worker or the completion callback clears it.
       	/// </summary>
       	public Boolean IsBusy {
            get { return isRunning; }
        }

        public Search(SearchEngine.Models.SearchQuery searchQuery) {
            SearchQuery = searchQuery;
        }

        /// <summary>
        /// Returns at once. The busy check, the asynchronous start and the state update share one
        /// lock, so two concurrent calls cannot both start a worker. The completion callback takes
        /// the same lock, so it cannot clear isRunning before it is set.
        /// </summary>
        public void SearchAsync() {
            SearchWorkerDelegate worker = new SearchWorkerDelegate(this.SearchWorker);
            AsyncCallback completedCallback = new AsyncCallback(this.SearchCompletedCallback);

            lock (sync) {
                if (isRunning) {
                    BRINENOR.EngineComponents.CommonLibrary.Logging.LoggerX.LogDebugX(logger, "The current search operation is busy.");
                    return;
                }
                var asyncOp = System.ComponentModel.AsyncOperationManager.CreateOperation(null);
                var context = new SearchEngine.Models.SearchAsyncContext();
                bool cancelled;
                // The AsyncOperation is passed both as a worker argument and as the async state,
                // so the completion callback can recover it. The out value here is discarded, and
                // the real flag is read back by EndInvoke.
                worker.BeginInvoke(asyncOp, context, out cancelled, completedCallback, asyncOp);
                isRunning = true;
                asyncContext = context;
            }
        }
        
        /// <summary>
        /// Only flags the current context, and the worker stops at its next check. The Cancel event
        /// is raised right away on the calling thread, not posted. When no run is active, the
        /// method does nothing.
        /// </summary>
        public void CancelSearchAsync() {
            var context = asyncContext;
            if (context != null) {
                lock (sync) {
                    context.Cancel(false);
                }
                OnCancel(EventArgs.Empty);           
            }
        }
        
        protected virtual void OnSearchProgressChanged(SearchEngine.Delegates.SearchProgressChangedEventArgs eventArgs) {
            if (onSearchProgressChanged != null) {
                onSearchProgressChanged(this, eventArgs);
            }
        }

        protected virtual void OnSearchCompleted(System.ComponentModel.AsyncCompletedEventArgs eventArgs) {
            if (onSearchCompleted != null) {
                onSearchCompleted(this, eventArgs);
            }
        }

        protected virtual void OnFound(SearchEngine.Delegates.ItemEventArgs eventArgs) {
            if (onFound != null) {
                onFound(this, eventArgs);
            }
        }
        
        protected virtual void OnCancel(EventArgs eventArgs) {
            if (onCancel != null) {
                onCancel(this, eventArgs);
            }
        }

        /// <summary>
        /// Matches SearchWorker, so BeginInvoke and EndInvoke can run it and return the cancelled
        /// flag through EndInvoke's out parameter.
        /// </summary>
        private delegate void SearchWorkerDelegate(System.ComponentModel.AsyncOperation asyncOperation, SearchEngine.Models.SearchAsyncContext asyncContext, out bool cancelled);

        /// <summary>
        /// Runs on a pool thread. Exceptions that escape a repository search are logged and
        /// swallowed here, and the completed event is always built with a null error.
        /// </summary>
        private void SearchWorker(System.ComponentModel.AsyncOperation asyncOperation, SearchEngine.Models.SearchAsyncContext asyncContext, out bool cancelled) {
            Initialize();
            cancelled = false;
            searchAsyncOperation = asyncOperation;
            try {
            	foreach (Configurations.Models.RepositoryItem repository in SearchQuery.SearchLocations) {
            		// Checked only between repositories. A stop inside SearchRepository returns
            		// early, and this check then ends the run as cancelled.
            		if (this.asyncContext != null && this.asyncContext.IsCancelling) {
            			cancelled = true;
            			isRunning = false;
            			this.asyncContext = null;
            			return;
            		}
            		
            		SearchRepository(repository, SearchQuery.FilterAction);
            	}
            	
            } catch (Exception ex) {
                BRINENOR.EngineComponents.CommonLibrary.Logging.ExceptionExtensions.LogExceptionTrace(logger, ex);
            }
        }
        
        /// <summary>
        /// Runs after SearchWorker returns. The delegate is recovered through the Remoting
        /// AsyncResult so that EndInvoke can be called, and EndInvoke yields the cancelled flag.
        /// State is cleared under the lock before the completed event is posted, so its handlers
        /// see IsBusy false.
        /// </summary>
        private void SearchCompletedCallback(IAsyncResult asyncResult) {
        	var worker = (SearchWorkerDelegate)(((System.Runtime.Remoting.Messaging.AsyncResult)asyncResult).AsyncDelegate);
            var asyncOp = (System.ComponentModel.AsyncOperation)asyncResult.AsyncState;

            bool cancelled;
            worker.EndInvoke(out cancelled, asyncResult);
			
            lock (sync) {
                isRunning = false;                
                asyncContext = null;                
             }
             
            var completedArgs = new System.ComponentModel.AsyncCompletedEventArgs(null, cancelled, null);
            // PostOperationCompleted also ends the AsyncOperation, so later Post calls on it are
            // not allowed.
            asyncOp.PostOperationCompleted(delegate(object e) { OnSearchCompleted((System.ComponentModel.AsyncCompletedEventArgs)e); }, completedArgs);
        }

        private void Initialize() {
            
        }
        
        /// <summary>
        /// An invalid path is logged and a missing folder is skipped. All files under the folder
        /// are listed recursively up front, so the total count is known for progress. An exception
        /// while listing or searching stops only this repository, and the worker moves on to the
        /// next one.
        /// </summary>
        private void SearchRepository(Configurations.Models.RepositoryItem repository, Func<System.IO.FileInfo, bool> filterAction) {
            System.IO.DirectoryInfo dir = null;
            try {
                dir = new System.IO.DirectoryInfo(repository.Path);
            } catch (Exception ex) {
                BRINENOR.EngineComponents.CommonLibrary.Logging.ExceptionExtensions.LogExceptionTrace(logger, ex);
            }

            if (dir != null && dir.Exists) {
                try {
                    System.IO.FileInfo[] files = dir.GetFiles("*.*", IO.SearchOption.AllDirectories);
                    int i = 0;
                    foreach (System.IO.FileInfo file in files) {
                        if (this.asyncContext != null && this.asyncContext.IsCancelling) {
                            return;
                        }
                        // With no filter action, no file is searched and no progress is posted.
                        if (filterAction != null) {
                            if (filterAction.Invoke(file)) {
                                SearchFile(file, repository);
                                // i counts every file, matched or not, so progress is the position
                                // in the full list. With 4 files and a match at index 1, progress
                                // is 100*2/4 = 50. Integer division rounds down, and progress is
                                // posted only for matched files.
                                var progress = (100 * (i + 1)) / files.Length;

                                var args = new SearchEngine.Delegates.SearchProgressChangedEventArgs(progress, repository.Name, null);
                                searchAsyncOperation.Post(delegate (object e) { OnSearchProgressChanged((SearchEngine.Delegates.SearchProgressChangedEventArgs)e); }, args);
                            }
                        }
                        i++;
                    }
                } catch(Exception ex) {
                    BRINENOR.EngineComponents.CommonLibrary.Logging.ExceptionExtensions.LogExceptionTrace(logger, ex);
                }
            }
        }

        /// <summary>
        /// Posts a hit to the captured context; the name and content searches report through here.
        /// </summary>
        private void FoundCallback(Delegates.ItemEventArgs itemEventArgs) {
            searchAsyncOperation.Post(delegate (object e) { OnFound((Delegates.ItemEventArgs)e); }, itemEventArgs);
        }        

        private void SearchFile(IO.FileInfo file, Configurations.Models.RepositoryItem repository) {
            // Passes the query's application and shopper type along with three actions, one per
            // file kind, plus two null slots. The called method decides which action runs for this
            // file.
            Configurations.Application.Business.AppropriateAction.ApplyAppropriateAction(SearchQuery.OfficeApplication, SearchQuery.ShopperType,
                () => { SearchPPFile(file, repository); },
                () => { SearchWordFile(file, repository); },
                () => { SearchImageFile(file, repository); }, null, null);
        }
        
        private void SearchImageFile(IO.FileInfo file, Configurations.Models.RepositoryItem repository) {
            var searchItem = SearchName(file, SearchQuery.Terms);
            if (searchItem != null) {
                FoundCallback(new Delegates.ItemEventArgs(searchItem.FileName, repository, searchItem.Rank, searchItem.Id, null));
            }
        }

        private void SearchWordFile(IO.FileInfo file, Configurations.Models.RepositoryItem repository) {
        	// The content search runs only when the index pass has not already reported this file.
        	if (!SearchWordIndex(file, repository)) {
        		SearchInWord(file, repository);
        	}
        }
        
        private void SearchPPFile(IO.FileInfo file, Configurations.Models.RepositoryItem repository) {
        	// The index pass returns the slide ids that have not yet been reported. The content
        	// search runs only on those, so a file whose slides were all reported is not searched
        	// again.
        	var slideListToSearch = SearchPowerPointIndex(file, repository);
        	if (slideListToSearch.Count > 0) {
        		SearchInPowerPoint(file, slideListToSearch, repository);
        	}
        }
        
        /// <summary>
        /// Reports from the index and returns true only when the record's rank equals
        /// SearchQuery.TopRank; any other rank falls through to the content search.
        /// </summary>
        private bool SearchWordIndex(IO.FileInfo file, Configurations.Models.RepositoryItem repository) {
			SearchEngine.Models.SearchIndex indexRecord = null;
			if (indexRecord != null) {
				if (indexRecord.Rank == SearchQuery.TopRank) {
					OnFound(new Delegates.ItemEventArgs(indexRecord.FileName, repository, indexRecord.Rank, indexRecord.Id, null));
					return true;
				}
			}
			return false;
        }
        
        private List<Int32> SearchPowerPointIndex(IO.FileInfo file, Configurations.Models.RepositoryItem repository) {
        	var idList = OpenXML.PowerPoint.PresentationXml.GetSlideIdList(file);
			// Starts with every slide id and drops each one whose index record has the top rank,
			// so the result lists the slides still to search.
			var result = new List<int>(idList);
			SearchEngine.Models.SearchIndex indexRecord = null;
			foreach (var id in idList) {
				indexRecord = null;
				if (indexRecord != null) {
					if (indexRecord.Rank == SearchQuery.TopRank) {
						OnFound(new Delegates.ItemEventArgs(indexRecord.FileName, repository, indexRecord.Rank, indexRecord.Id, null));

						if (result.Contains(id)) {
							result.Remove(id);
						}
					}
				}
			}
			return result;
        }

        /// <summary>
        /// Tries the title, then the description, then the body. Each step runs only if its
        /// SearchIn flag is set and no cancel is pending. The first hit is reported and ends the
        /// method, so a file is reported at most once here.
        /// </summary>
        private void SearchInWord(IO.FileInfo file, Configurations.Models.RepositoryItem repository) {
            if (((SearchQuery.SearchIn & Configurations.Search.Enums.SearchIn.SearchInTitle) == Configurations.Search.Enums.SearchIn.SearchInTitle) && asyncContext != null && !asyncContext.IsCancelling) {
                var searchItem = SearchName(file, SearchQuery.Terms);
                if (searchItem != null) {
                    FoundCallback(new Delegates.ItemEventArgs(searchItem.FileName, repository, searchItem.Rank, searchItem.Id, null));
                    return;
                }
            }

            if (((SearchQuery.SearchIn & Configurations.Search.Enums.SearchIn.SearchInDescription) == Configurations.Search.Enums.SearchIn.SearchInDescription) && asyncContext != null && !asyncContext.IsCancelling) {
                var searchItem = OpenXML.Word.WordXml.SearchDescription(file, SearchQuery.Terms, SearchText, null);
                if (searchItem != null) {
                    FoundCallback(new Delegates.ItemEventArgs(searchItem.FileName, repository, searchItem.Rank, searchItem.Id, null));
                    return;
                }
            }

            if (((SearchQuery.SearchIn & Configurations.Search.Enums.SearchIn.SearchInWord) == Configurations.Search.Enums.SearchIn.SearchInWord) && asyncContext != null && !asyncContext.IsCancelling) {

                var searchItem = OpenXML.Word.WordXml.SearchDocument(file, SearchQuery.Terms, SearchText, null);

                if (searchItem != null) {
                    FoundCallback(new Delegates.ItemEventArgs(searchItem.FileName, repository, searchItem.Rank, searchItem.Id, null));
                }
            }
        }
        
        private void SearchInPowerPoint(System.IO.FileInfo file, List<Int32> slideIdListToSearch, Configurations.Models.RepositoryItem repository) {
        	// Notes follow the description flag and slide text follows the word flag. The
        	// presentation search reports each hit through ItemFound.
        	bool searchInNotes = ((SearchQuery.SearchIn & Configurations.Search.Enums.SearchIn.SearchInDescription) == Configurations.Search.Enums.SearchIn.SearchInDescription);
        	bool searchInHidden = ((SearchQuery.SearchIn & Configurations.Search.Enums.SearchIn.SearchInHidden) == Configurations.Search.Enums.SearchIn.SearchInHidden);
        	bool searchInText = ((SearchQuery.SearchIn & Configurations.Search.Enums.SearchIn.SearchInWord) == Configurations.Search.Enums.SearchIn.SearchInWord);
            if (asyncContext != null && !asyncContext.IsCancelling) {
            	OpenXML.PowerPoint.PresentationXml.SearchPresentation(file, slideIdListToSearch, searchInNotes, searchInHidden, searchInText, 
            	                                                      SearchQuery.Terms, SearchText, null, ItemFound, repository);
            }
        }
        
        /// <summary>
        /// With MatchCase, IndexOf(string) does a culture-sensitive, case-sensitive comparison.
        /// Otherwise the comparison is ordinal and ignores case, so "Report" is found in
        /// "annual_report.docx". An empty field matches at index 0 and so returns true.
        /// </summary>
        private bool SearchText(String text, String field) {
            int foundIndex = -1;
            if (SearchQuery.MatchCase) {
                foundIndex = text.IndexOf(field);
            } else {
                foundIndex = text.IndexOf(field, StringComparison.OrdinalIgnoreCase);
            }
            return (foundIndex >= 0);
        }
        
        /// <summary>
        /// Matches terms against the file name only, not its folder path. The first matching term
        /// in dictionary enumeration order sets the rank, and later matches are ignored. Example:
        /// with plan=5 enumerated before budget=3, budget_plan.docx gets rank 5. Empty terms or no
        /// match give null.
        /// </summary>
        private Configurations.Search.Models.SearchItem SearchName(IO.FileInfo fileName, Dictionary<string, int> terms) {
            Configurations.Search.Models.SearchItem result = null;

            bool found = false;
            foreach (KeyValuePair<string, int> term in terms) {
                if (SearchText(fileName.Name, term.Key)) {
                    if (!found) {
                        found = true;
                        result = new Configurations.Search.Models.SearchItem(fileName, term.Value, 0, null);
                    }
                }
            }

            return result;
        }
        
        /// <summary>
        /// Callback handed to the presentation search; the repository comes from the item itself
        /// rather than from a parameter.
        /// </summary>
        private void ItemFound(Configurations.Search.Models.SearchItem item) {
            FoundCallback(new Delegates.ItemEventArgs(item.FileName, item.Repository, item.Rank, item.Id, null));
        }
        
        /// <summary>
        /// One NLog logger shared by all instances; the busy check and every exception handler
        /// write to it.
        /// </summary>
        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
