/*
 * Runs a client update as background work: it loads settings, takes a process-wide mutex, then for
 * each repository connection fetches a file list, checks prerequisites and an optional signature,
 * downloads files into a cache, copies them to their destinations, deletes obsolete files and
 * syncs registry values. A preflight stage first installs only the files and registry values that
 * describe connections, which can add new connections, and repeats while the connection count
 * keeps changing. Execute calls these steps in a fixed order and advances the shared
 * progressIterator between them, and CalculateCurrentProgressValue maps per-file progress into the
 * current milestone. The settings object is shared mutable state: per-connection flags are written
 * onto it and restored afterwards. Results reach callers through OnUpdateFinished, from the
 * StartUpdater catch blocks or from RunWorkerCompleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using BRINENOR.Updater.CommonLibrary;
using BRINENOR.Updater.CommonLibrary.ClientConfig;
using BRINENOR.Updater.CommonLibrary.Logging;
using BRINENOR.Updater.CommonLibrary.Profile;
using BRINENOR.Updater.CommonLibrary.Util;
using System.Security;
using BRINENOR.Updater.CommonLibrary.Resources;
using BRINENOR.Updater.CommonLibrary.Encryption;
using System.IO;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using BRINENOR.Updater.CommonLibrary.Profile.Prerequisite;
using BRINENOR.Updater.CommonLibrary.Profile.Manager;
using BRINENOR.Updater.CommonLibrary.FileTransferObjects;
using BRINENOR.Updater.CommonLibrary.Profile.RegistryManager;
using BRINENOR.Updater.FileTransferObjects;
using Microsoft.Win32;
using BRINENOR.Updater.CommonLibrary.Product;

namespace BRINENOR.Updater.ClientLibrary
{
	/// <summary>
	/// Holds per-run state in fields (settings, installed-file handler, current connection,
	/// progress iterator), so one instance drives one update at a time; StartUpdater returns early
	/// while IsRunning is set.
	/// </summary>
	public class ClientDownloader : ClientBaseSync
	{
        /// <summary>
        /// Bounds the preflight loop in PreFlightCheck: the do-while test allows runs while the
        /// counter is at most 3 after a run, so PreFlightRun executes at most four times.
        /// </summary>
        private const int preFlightRecursionCount = 3;
        /// <summary>
        /// Assigned from the DoWork argument in Execute and later possibly replaced by a reload in
        /// RefreshConnections or a rebuilt ClientConnection in MergeNewAndExistingConnection;
        /// RunWorkerCompleted reads RunOnce from it, so it must be set before completion is
        /// reported.
        /// </summary>
        ApplicationSettings settings;
        private InstalledFilesListHandler installedFilesListHandler;
        /// <summary>
        /// The connection being processed now; CalculateCurrentProgressValue uses its position in
        /// the connection list to place progress in the right slice of the milestone.
        /// </summary>
        ConnectionSettings currentConnectionSettings = null;
        /// <summary>
        /// Starts true and is overwritten on every StartUpdater call; it selects the mutex wait
        /// mode and whether a summary message and result text are produced.
        /// </summary>
        private bool isScheduledRun = true;
        /// <summary>
        /// Shared cursor over the progress milestones; every MoveNext in Execute, PreFlightCheck
        /// and CheckPrerequisitesAllConnections moves it forward, so these calls must keep their
        /// order for milestone starts and durations to line up.
        /// </summary>
        IEnumerator<ProgressMileStoneConfig.ProgressMileStoneItem> progressIterator;
        private FileListFilter fileListFilter = null;

        /// <summary>
        /// Latch set when one connection's transfer list is larger than showFueUiLimit; it feeds
        /// IsScheduledRun so progress is treated as not scheduled from then on.
        /// </summary>
        private bool fuUiLimitExceeded;
        private int showFueUiLimit;
        private bool FuUiLimitExceeded
        {
            // Once true the setter ignores later values, so a later connection with a short list
            // cannot clear the flag for the rest of this instance's life.
            set
            {
                if (fuUiLimitExceeded == true) return;
                fuUiLimitExceeded = value;
            }
            get
            {
                return fuUiLimitExceeded;
            }
        }
        /// <summary>
        /// Optional hook applied in Execute to each connection's file list after loading and before
        /// the signature check and the cache download; null means no filtering.
        /// </summary>
        public FileListFilter FileListFilter
        {
            get { return fileListFilter; }
            set { fileListFilter = value; }
        }

        #region ctor
        /// <summary>
        /// Reads the UI limit once at construction; a value of zero or below turns off the size
        /// check in TransferFilesToCache, so the latch stays false.
        /// </summary>
        public ClientDownloader()
		{
            var cs = new ClientConfigSettings();
            this.showFueUiLimit = cs.ShowFueUiLimit;
		}

		#endregion

		#region Start Updater
		/// <summary>
		/// Starts the updater.
		/// </summary>
		/// <param name="isScheduled"></param>
        public override void StartUpdater(bool isScheduled)
		{
            // Kept outside the try so the catch can still read RunOnce when loading worked but the
            // later call failed; if loading itself threw, RunOnce is reported as false.
            ApplicationSettings typedSettings = null;
            try
            {

                typedSettings = ApplicationSettings.Load();

                // Hands off to the overload, which does the running check and starts the transfer.
                this.StartUpdater(typedSettings, isScheduled);
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
                this.OnUpdateFinished(new UpdateCompletedEventArgs(null, ex, false, ((typedSettings != null) ? typedSettings.ClientConnection.ClientSetting.RunOnce : false), isScheduled));
            }
            
		}

        /// <summary>
        /// Start update with given settings
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="isScheduled"></param>
        public override void StartUpdater(ITransferParam settings, bool isScheduled)
        {
            try
            {
                // A second start while a run is active is dropped silently, with no finish event
                // raised for it.
                if (this.IsRunning)
                {
                    return;
                }
                
                // Stored before StartTransfer so Execute and RunWorkerCompleted see the mode of
                // this run.
                this.isScheduledRun = isScheduled;
                SharedLogger.Instance.WriteInfo("Update started");
                this.status.IsRunningUpdate = true;
                this.StartTransfer(settings);
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
                this.OnUpdateFinished(new UpdateCompletedEventArgs(null, ex, false, ((ApplicationSettings)settings).ClientConnection.ClientSetting.RunOnce, this.isScheduledRun));
            }
        }

        /// <summary>
        /// Builds the download descriptor for the prerequisite file at a fixed relative path under
        /// the given source; the cache path swaps forward slashes for backslashes so it forms a
        /// local path below CacheFolder, and OverWrite replaces any earlier cached copy.
        /// </summary>
        private UpdaterFile GetPrerequisiteXMLfromSource(string sourceUrl)
        {

            //Path in zip ending with "\" instead of "/" since this is Local style paths
            string sourceRawFullPath = ApplicationSettings.SourcePrerequisiteFilePath;
            string sourceBase = sourceUrl;
            
            UpdaterFile prerequisiteXml = new UpdaterFile
            {
                Filename = ApplicationSettings.SourcePrerequisiteFilePath,
                SourceBasePath = sourceBase,
                SourceRawPath = sourceRawFullPath,
                DestinationFolder = ApplicationSettings.CacheFolder,
                CacheDestinationFolder = SDHelper.PathCombine(ApplicationSettings.CacheFolder, ApplicationSettings.SourcePrerequisiteFilePath.Replace("/", "\\")),
                Option = UpdateOption.OverWrite
            };
            return prerequisiteXml;
        }

        /// <summary>
        /// Same shape as GetPrerequisiteXMLfromSource but for the signature file, with the source
        /// base taken from the connection's SourceURL.
        /// </summary>
        private UpdaterFile GetSignatureFromSource(ConnectionSettings connectionsettings)
        {
            //Path in zip ending with "\" instead of "/" since this is Local style paths
            string sourceRawFullPath = ApplicationSettings.SourceSignaturePath;
            string sourceBase = connectionsettings.SourceURL;
            
            UpdaterFile signatureXml = new UpdaterFile
            {
                Filename = ApplicationSettings.SourceSignaturePath,
                SourceBasePath = sourceBase,
                SourceRawPath = sourceRawFullPath,
                DestinationFolder = ApplicationSettings.CacheFolder,
                CacheDestinationFolder = SDHelper.PathCombine(ApplicationSettings.CacheFolder, ApplicationSettings.SourceSignaturePath.Replace("/", "\\")),
                Option = UpdateOption.OverWrite
            };
            return signatureXml;
        }

        /// <summary>
        /// Used when the dynamic file list is on: compiles prerequisites straight from a local
        /// folder and writes them to a temp prerequisite.xml, returning a descriptor whose cache
        /// destination matches the downloaded case, so CheckPrerequisites reads the result from the
        /// same cache path either way.
        /// </summary>
        private UpdaterFile GeneratePrerequisiteXml(string sourceFolder)
        {
            // An empty source yields null, which CheckPrerequisites treats as no prerequisites and
            // so no failures.
            if(string.IsNullOrEmpty(sourceFolder))
            {
                return null;
            }
            
            // The source string must parse as a Uri; LocalPath gives the folder path the profile
            // compiler scans as its root.
            Uri uri = new Uri(sourceFolder);
            ProfileFolder root = new ProfileFolder("TempProfilePreReq");
            root.RootPath = uri.LocalPath;
            root.Connection = new ClientConnection(new List<ConnectionSettings> {new ConnectionSettings {Source = new Uri(sourceFolder)}});

            List<PrerequisiteContent> prerequisiteItems = new ProfileCompiler().PrerequisiteCompile(root);
            string tempPreReqPath = SDHelper.PathCombine(Path.GetTempPath(), "prerequisite.xml");

            PrerequisiteHelper.SaveToFile(prerequisiteItems, tempPreReqPath);

            // The source is the temp folder and the raw path just the file name, so the later
            // transfer copies the generated file from temp into the cache.
            UpdaterFile prerequisiteXml = new UpdaterFile
            {
                Filename = tempPreReqPath,
                SourceBasePath = Path.GetTempPath(),
                SourceRawPath = (Path.GetFileName(tempPreReqPath)),
                DestinationFolder = ApplicationSettings.CacheFolder,
                CacheDestinationFolder = SDHelper.PathCombine(ApplicationSettings.CacheFolder, ApplicationSettings.SourcePrerequisiteFilePath.Replace("/", "\\")),
            };
            return prerequisiteXml;
        }

		/// <summary>
		/// Run asynchronous update completed handler.
		/// </summary>
		/// <param name="e"></param>
        protected override void RunWorkerCompleted(System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
            // Cleared first so a cancel request from this run does not carry into the next one.
            this.status.CancellationPending = false;

			// Exactly one of three outcomes is reported: cancelled, failed with the worker's
			// exception, or finished with whatever Execute put in e.Result, which stays null for a
			// scheduled run.
			if (e.Cancelled)
			{
				// Cancel
                SharedLogger.Instance.WriteInfo("Update cancelled.");
                this.OnUpdateFinished(new UpdateCompletedEventArgs(SDResourceProvider.Instance.CommonResourceText.Cancelled, null, true, this.settings.ClientConnection.ClientSetting.RunOnce, this.isScheduledRun));
			}
			else if (e.Error != null)
			{
				// Error
                SharedLogger.Instance.WriteError("Download failed." + e.Error.Message + " Trace: " + e.Error.StackTrace);
                // Any exception thrown inside Execute, such as a failed download, signature
                // mismatch or failed prerequisites, ends up here as e.Error.
                this.OnUpdateFinished(new UpdateCompletedEventArgs(SDResourceProvider.Instance.CommonResourceText.Error, e.Error, false, this.settings.ClientConnection.ClientSetting.RunOnce, this.isScheduledRun));
			}
			else
			{
				// Done

				this.OnUpdateFinished(new UpdateCompletedEventArgs(e.Result, null, false, this.settings.ClientConnection.ClientSetting.RunOnce, this.isScheduledRun));
			}
		}

		/// <summary>
		/// Execute update asynchronous
		/// </summary>
		/// <param name="e"></param>
        protected override void Execute(DoWorkEventArgs e)
		{
            // Declared outside the try so the finally can release the mutex whichever way Execute
            // leaves.
            SDMutexHelper mutexHelper = null;
            try
            {

                // Null if the argument is not ApplicationSettings; the code below then fails when
                // it reads settings members.
                settings = e.Argument as ApplicationSettings;

                // Interactive runs give up after one second, while scheduled runs pass -1 to wait
                // without limit for another updater instance to finish.
                int waitTimeMilliseconds = 1000; //Check for one second btw retries
                if (this.isScheduledRun)
                {
                    waitTimeMilliseconds = -1; //check until mutex is free.
                }

                mutexHelper = new SDMutexHelper();
                if (!mutexHelper.WaitToAcquireMutex(waitTimeMilliseconds))
                {
                    // Not an error: the worker completes normally with a message as its result.
                    e.Result = SDResourceProvider.Instance.CommonResourceText.FuIsAlreadyRunning;
                    return;
                }

                CertificateManager.InstallCertificate();
                // Cancellation is checked between stages; setting e.Cancel and returning makes
                // RunWorkerCompleted report a cancelled update.
                if (this.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                // Reset so each run builds its installed-files handler fresh from the current
                // settings.
                this.installedFilesListHandler = null;
                // The counters are passed by ref through preflight and the main stages and summed
                // into the final summary.
                int updatedFilesCount = 0;
                int deletedFiles = 0;
                int newRegistryCount = 0;
                int deletedRegistryCount = 0;
                int downloadedFilesCount = 0;

                #region [ Initialization ]
                SharedLogger.Instance.WriteInfo(SDResourceProvider.Instance.UpdateResourceText.UpdateInitialized);
                this.OnProgressChanged(this.CreateMainProgressEventArgs(SDResourceProvider.Instance.UpdateResourceText.UpdateInitialized, 0, false));
                this.OnProgressChanged(this.CreateProgressEventArgs(SDResourceProvider.Instance.UpdateResourceText.Initializing));

                FileListWrapper finalItemList = new FileListWrapper();

                // A new iterator per run, so milestones start from the beginning each time; the
                // first MoveNext positions it on the first milestone before its start value is
                // read.
                this.progressIterator = new DownloadProgressIterator().GetEnumerator();
                this.progressIterator.MoveNext(); //0

                this.OnProgressChanged(this.CreateMainProgressEventArgs(SDResourceProvider.Instance.CommonResourceText.Done, this.progressIterator.Current.MileStoneStart, true));

                if (this.installedFilesListHandler == null)
                {
                    // Built against the default connection; the handler records what was installed
                    // and drives obsolete-file and registry deletion later.
                    this.installedFilesListHandler = new InstalledFilesListHandler(this.settings.ApplySourceToFiles, this.settings.ClientConnection.DefaultConnectionSettings);
                }

                // Preflight must come before the prerequisite check and the main loop because it
                // can add connections, and both iterate the connection list it leaves behind.
                PreFlightCheck(e, ref newRegistryCount, ref downloadedFilesCount, ref updatedFilesCount, ref deletedFiles, ref deletedRegistryCount);
                if (this.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                //Prerequisites
                List<string> failedPreReqValidations = CheckPrerequisitesAllConnections();
                if (failedPreReqValidations.Count > 0)
                {
                    // Example: with two failures the message is the count text built with 2, then
                    // a dash and the first failing UI message; the throw makes the whole run
                    // finish as an error.
                    string message = string.Format("{0} - {1}", string.Format(SDResourceProvider.Instance.UpdateResourceText.FailedToValidatePrerequisiteWithParam, failedPreReqValidations.Count), failedPreReqValidations.First());
                    throw new Exception(message);
                }

                // Read after preflight and the prerequisite check restore the flag, because
                // SetFlagsOnSettingsForLocalAndOnlineCurrentConnection overwrites it per
                // connection and the original value is needed for each loop pass.
                bool applySourceToFilesSetting = this.settings.ApplySourceToFiles; //Since the deepcopying of registry names.

                if (this.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                #endregion

                this.progressIterator.MoveNext(); //2
                

                foreach (var connectionsettings in this.settings.ClientConnection.Connections)
                {
                    // A non-local connection whose name matches the local profile download
                    // connection is skipped here and takes no part in the download loop.
                    if (IsLikeLocalConnection(connectionsettings))
                    {
                        SharedLogger.Instance.WriteInfo(string.Format(SDResourceProvider.Instance.UpdateResourceText.SkipConnectingToRepositoryWithParam, connectionsettings.ConnectionDisplayName));
                        this.OnProgressChanged(this.CreateMainProgressEventArgs(string.Format(SDResourceProvider.Instance.UpdateResourceText.SkipConnectingToRepositoryWithParam, connectionsettings.ConnectionDisplayName), false));
                        continue;
                    }
                    // Set before any transfer so progress events from this connection are placed
                    // in its slice of the progress bar.
                    currentConnectionSettings = connectionsettings;
                    SetFlagsOnSettingsForLocalAndOnlineCurrentConnection(applySourceToFilesSetting, connectionsettings);

                    SharedLogger.Instance.WriteInfo(string.Format(SDResourceProvider.Instance.UpdateResourceText.ConnectingToRepositoryWithParam, connectionsettings.ConnectionDisplayName));
                    this.OnProgressChanged(this.CreateMainProgressEventArgs(string.Format(SDResourceProvider.Instance.UpdateResourceText.ConnectingToRepositoryWithParam, connectionsettings.ConnectionDisplayName), false));
                    UpdaterFile allFilesXmlfromSource = FilelistXmLfromSource(connectionsettings.SourceURL);

                    if (this.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    SharedLogger.Instance.WriteInfo("Download initialization completed.");
                    // A false return comes from the transfer helpers when cancellation is pending.
                    if (!TransferFilelistXml(connectionsettings, allFilesXmlfromSource))
                    {
                        e.Cancel = true;
                        return;
                    }
                    
                    this.OnProgressChanged(this.CreateProgressEventArgs(""));
                    SendCurrentConnectionNameToProgressBox(connectionsettings);

                    // With ApplySourceToFiles on, the connection is passed so the loaded entries
                    // are tied to it; otherwise null is passed.
                    FileListWrapper allFilesCurrentConnection = FileListWrapper.LoadFromFile(settings.ApplySourceToFiles, allFilesXmlfromSource.FullCacheDestinationPath, settings.ApplySourceToFiles ? connectionsettings : null);

                    if (fileListFilter != null)
                    {
                        fileListFilter.FilterFileList(connectionsettings, ref allFilesCurrentConnection);
                    }

                    // The signature is checked against the list after fileListFilter has run, so
                    // moving the filter after this call would change which list is hashed.
                    if (!TransferSignatureFile(connectionsettings, allFilesCurrentConnection))
                    {
                        e.Cancel = true;
                        return;
                    }
                    // Downloads this connection's files into the cache and unzips archives there;
                    // failures throw and abort the whole run rather than returning false.
                    if (!TransferFilesToCache(connectionsettings, allFilesCurrentConnection, ref updatedFilesCount))
                    {
                        e.Cancel = true;
                        return;
                    }

                    // The counter accumulates across connections, so once any connection had
                    // changes, every later connection also reports Done.
                    if (updatedFilesCount > 0)
                    {
                        this.OnProgressChanged(this.CreateMainProgressEventArgs(SDResourceProvider.Instance.CommonResourceText.Done, true));
                    }
                    else
                    {
                        this.OnProgressChanged(this.CreateMainProgressEventArgs(SDResourceProvider.Instance.CommonResourceText.NoChanges, true));
                    }

                    // Lists from all connections are combined so the copy, obsolete-file and
                    // registry steps below run once over the union.
                    finalItemList.MergeUnique(allFilesCurrentConnection);

                }

                this.progressIterator.MoveNext(); //3
                this.OnProgressChanged(this.CreateProgressEventArgs(""));
                this.OnProgressChanged(this.CreateMainProgressEventArgs(SDResourceProvider.Instance.UpdateResourceText.Synchronizing, this.progressIterator.Current.MileStoneStart, false));
                this.progressIterator.MoveNext(); //4
                // The copy from cache to destinations happens once after all downloads; false
                // means cancellation or the user declining to close running apps.
                if (!TransferFilesFromCacheToDestination(finalItemList, ref downloadedFilesCount))
                {
                    e.Cancel = true;
                    return;
                }
                this.progressIterator.MoveNext(); //5

                if (downloadedFilesCount > 0)
                {
                    this.OnProgressChanged(this.CreateMainProgressEventArgs(SDResourceProvider.Instance.CommonResourceText.Done, this.progressIterator.Current.MileStoneStart, true));
                }
                else
                {
                    this.OnProgressChanged(this.CreateMainProgressEventArgs(SDResourceProvider.Instance.CommonResourceText.NoChanges, this.progressIterator.Current.MileStoneStart, true));
                }

                if (this.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                this.progressIterator.MoveNext(); //6

                // Must run after the copy so the handler sees the final list; files installed
                // before but absent from finalItemList are removed.
                if (!this.DeleteObsolateFiles(finalItemList, ref deletedFiles))
                {
                    e.Cancel = true;
                    return;
                }

                this.progressIterator.MoveNext(); //7
                this.progressIterator.MoveNext(); //8
                // Deletion of stale registry values comes before writing the new ones, since the
                // set difference is taken against the handler's current entries.
                UpdateRegistryEntries(finalItemList, ref deletedRegistryCount);
                newRegistryCount += AddNewRegistryEntries(finalItemList);
                this.progressIterator.MoveNext(); //9 End

                this.OnProgressChanged(this.CreateMainProgressEventArgs(string.Empty, this.progressIterator.Current.MileStoneStart, false));

                // Scheduled runs produce no summary and no result text, so their completion
                // carries a null result.
                if (!this.isScheduledRun)
                {
                    // A summary is shown only if some counter is non-zero; note
                    // AddNewRegistryEntries counts every successful write, so an unchanged
                    // registry value still adds to it.
                    if (downloadedFilesCount > 0 || 
                        updatedFilesCount > 0 || 
                        deletedFiles > 0 || 
                        newRegistryCount > 0 ||
                        deletedRegistryCount > 0)
                    {
                        string message = string.Format("Downloaded : {0} file(s)\n" + 
                                                        "Updated: {1} file(s)\n" +
                                                        "Removed:{2} file(s) \n" +
                                                        "Added {3} registry values \n" + 
                                                        "Deleted {4} registry values\n Connected to {5} repositories\n",
                                                        downloadedFilesCount, updatedFilesCount, deletedFiles, newRegistryCount, deletedRegistryCount, this.settings.ClientConnection.Connections.Count().ToString());

                        this.OnProgressChanged(new TransferProgressEventArgs(message, isScheduledRun));
                        e.Result = SDResourceProvider.Instance.UpdateResourceText.UpdateCompletedSuccessfully;
                    }
                    else
                    {
                        e.Result = SDResourceProvider.Instance.UpdateResourceText.NothingToUpdate;
                    }
                }
            }
            finally
            {
                // Released whether the run finished, was cancelled, returned early or threw.
                if (mutexHelper != null)
                    mutexHelper.ReleaseMutex();
            }
		}

        /// <summary>
        /// Prefers the connection's name in the progress text and falls back to the generic text
        /// when the name is null or empty.
        /// </summary>
        private void SendCurrentConnectionNameToProgressBox(ConnectionSettings currentConnection)
        {
            if (!String.IsNullOrEmpty(currentConnection.ConnectionName))
            {
                OnProgressChanged(CreateMainProgressEventArgs(string.Format(SDResourceProvider.Instance.UpdateResourceText.ReceivingUpdateWithParam, currentConnection.ConnectionName), false));
            }
            else
            {
                OnProgressChanged(CreateMainProgressEventArgs(SDResourceProvider.Instance.UpdateResourceText.ReceivingUpdate, false));
            }
        }

        /// <param name="e"></param>
        /// <param name="newRegCount"></param>
        /// <param name="downloadedFilesCount"></param>
        /// <param name="updatedFilesCount"></param>
        /// <param name="deletedFilesCount"></param>
        /// <param name="deletedRegistryCount"></param>
        private void PreFlightCheck(DoWorkEventArgs e, ref int newRegCount, ref int downloadedFilesCount, ref int updatedFilesCount, ref int deletedFilesCount, ref int deletedRegistryCount)
        {

            // Skipping still advances the iterator twice, matching the two moves of a full
            // preflight, so later milestones stay aligned.
            if (this.settings.SkipPreflight)
            {
                SharedLogger.Instance.WriteInfo("PreFlight skipped");
                this.progressIterator.MoveNext(); //1
                this.progressIterator.MoveNext(); //2
                return;
            }

            // Saved because PreFlightRun sets both flags per connection and RefreshConnections may
            // replace the whole settings object with a reloaded copy.
            bool currentDynamicValue = this.settings.UseDynamicFileList;
            bool currentApplySourceToFiles = this.settings.ApplySourceToFiles;
            SharedLogger.Instance.WriteInfo("PreFlight started");

            this.progressIterator.MoveNext(); //1

            OnProgressChanged(CreateMainProgressEventArgs(SDResourceProvider.Instance.UpdateResourceText.PreFlightStarted, this.progressIterator.Current.MileStoneStart, false));

            // Connection files and registry values installed by earlier runs are removed first, so
            // only connection data from the current repositories remains.
            CleanPreviousClientConnetions(ref deletedFilesCount, ref deletedRegistryCount);

            IEnumerable<ConnectionSettings> connectionSettings = null;
            int recursionCount = 0;
            // Each pass handles connections not seen in the previous pass; the loop repeats while
            // a pass changed the connection count. Example: 2 connections at first, a pass merges
            // in a third, so the 2-item snapshot differs from 3 and another pass handles only the
            // new one.
            do
            {
                recursionCount += 1;
                PreFlightRun(e, ref newRegCount, ref downloadedFilesCount, ref updatedFilesCount, currentApplySourceToFiles, ref connectionSettings);

            } while (recursionCount <= preFlightRecursionCount && (connectionSettings != null && connectionSettings.Count() != this.settings.ClientConnection.Connections.Count()));

            // Restores the values captured before preflight so the main stages start from the
            // caller's settings.
            this.settings.UseDynamicFileList = currentDynamicValue;
            this.settings.ApplySourceToFiles = currentApplySourceToFiles;

            this.progressIterator.MoveNext(); //2
            OnProgressChanged(CreateMainProgressEventArgs(SDResourceProvider.Instance.CommonResourceText.Done, this.progressIterator.Current.MileStoneStart, true));
            SharedLogger.Instance.WriteInfo("PreFlight ended");
        }

        /// <summary>
        /// One preflight pass: for each new connection it downloads the file list, keeps only
        /// connection-defining files, caches and installs them, writes connection registry values,
        /// then merges any connections found into the settings.
        /// </summary>
        private void PreFlightRun(DoWorkEventArgs e, ref int newRegCount, ref int downloadedFilesCount, ref int updatedFilesCount, bool applySourceToFiles, ref IEnumerable<ConnectionSettings> oldConnections)
        {
            IEnumerable<ConnectionSettings> newConnectionList = null;

            // On the first pass every connection is new; later passes take the set difference
            // against the previous snapshot, which relies on ConnectionSettings equality.
            if(oldConnections == null)
            {
                newConnectionList = this.settings.ClientConnection.Connections;
            }
            else
            {
                newConnectionList = this.settings.ClientConnection.Connections.Except(oldConnections);
            }
            // The snapshot is taken before the merge below, so the loop in PreFlightCheck can
            // compare it with the list the merge produces.
            oldConnections = new List<ConnectionSettings>(this.settings.ClientConnection.Connections);
            
          FileListWrapper allFilesCurrentConnections = new FileListWrapper();

          foreach (ConnectionSettings currentConnectionSource in newConnectionList)
          {
              currentConnectionSettings = currentConnectionSource;
              SetFlagsOnSettingsForLocalAndOnlineCurrentConnection(applySourceToFiles, currentConnectionSource);

              if (this.installedFilesListHandler == null)
              {
                  this.installedFilesListHandler = new InstalledFilesListHandler(this.settings.ApplySourceToFiles, currentConnectionSource);
              }

              SharedLogger.Instance.WriteInfo(string.Format("Connecting to repository in PreFlight {0}", currentConnectionSource.ConnectionDisplayName));


              UpdaterFile allFilesXmlfromSource = FilelistXmLfromSource(currentConnectionSource.SourceURL);
              SharedLogger.Instance.WriteInfo(string.Format("Download initialization completed in PreFlight for connection: {0}.", currentConnectionSource.ConnectionDisplayName));

              if (!TransferFilelistXml(currentConnectionSource, allFilesXmlfromSource))
              {
                  e.Cancel = true;
                  return;
              }

              if (this.CancellationPending)
              {
                  e.Cancel = true;
                  return;
              }

              FileListWrapper allFilesCurrentConnection = FileListWrapper.LoadFromFile(settings.ApplySourceToFiles, allFilesXmlfromSource.FullCacheDestinationPath, settings.ApplySourceToFiles ? currentConnectionSource : null);
              // Only files whose destination matches a connection location survive, so preflight
              // never installs ordinary content files.
              FilterConnectionFiles(ref allFilesCurrentConnection);
              SharedLogger.Instance.WriteInfo(string.Format("Preflight connections found for {0}, is {1}", currentConnectionSource.UriString, allFilesCurrentConnection.FileList.Count));

              if (!TransferFilesToCache(currentConnectionSource, allFilesCurrentConnection, ref downloadedFilesCount))
              {
                  e.Cancel = true;
                  return;
              }

              allFilesCurrentConnections.MergeUnique(allFilesCurrentConnection);
          }
            // Registry filtering runs on the merged list of all new connections; with NoMerge set
            // the list is left untouched.
            FilterConnectionRegistryEntries(ref allFilesCurrentConnections);
          if (!TransferFilesFromCacheToDestination(allFilesCurrentConnections, ref updatedFilesCount))
          {
              e.Cancel = true;
              return;
          }
          newRegCount += AddNewRegistryEntries(allFilesCurrentConnections);
            SharedLogger.Instance.WriteInfo(string.Format("Preflight registry connections found {0}", allFilesCurrentConnections.RegistryEntries.Count()));
            // Runs even when no connection files were found; in that case the NoMerge branch
            // changes nothing.
            MergeNewAndExistingConnection(oldConnections, allFilesCurrentConnections);
        }

        private void MergeNewAndExistingConnection(IEnumerable<ConnectionSettings> oldConnections, FileListWrapper allConnectionFiles)
        {
            // With NoMerge, connection definitions are read back from the files just installed and
            // added to the existing list; otherwise the settings are reloaded from storage, which
            // picks up what the install wrote.
            if (this.settings.NoMerge)
            {
                var clientConnections = new List<ClientConnection>();
                ClientConnection currentClientConnection;
                foreach (UpdaterFile fileItem in allConnectionFiles.FileList)
                {
                    // Files that do not load as a client connection return null and are skipped.
                    currentClientConnection = ClientConnectionHelper.LoadClientConnection(fileItem.FullDestinationPath);
                    if (currentClientConnection != null)
                    {
                        clientConnections.Add(currentClientConnection);
                        ClientConnectionHelper.LogConnectionLoadInfo(fileItem.FullDestinationPath, currentClientConnection);
                    }
                }

                if (clientConnections.Count > 0)
                {
                    ClientConnection mergedConnection = ClientConnectionHelper.MergeConnections(clientConnections);
                    // Union drops connections equal to ones already present, so repeated passes do
                    // not duplicate entries.
                    IEnumerable<ConnectionSettings> newMergedList = oldConnections.Union(mergedConnection.Connections);

                    // A new ClientConnection is built around the merged list while keeping the
                    // existing ClientSetting.
                    this.settings.ClientConnection = new ClientConnection(newMergedList.ToList(), this.settings.ClientConnection.ClientSetting);
                }
            }
            else
            {
                this.RefreshConnections(oldConnections);
            }
        }
    
        
        /// <summary>
        /// Example: with the base name clientConnection, a file named clientConnection.xml becomes
        /// clientConnectionnoMerge.xml, and the same substring is then swapped in the destination
        /// path.
        /// </summary>
        private void AppendNoMergeSuffixToConnectionFiles(ref FileListWrapper allFilesCurrentConnection)
        {
            string currentFileName = Path.GetFileNameWithoutExtension("clientConnection.xml");
            string previousFileName;
            foreach (var fileItem in allFilesCurrentConnection.FileList)
            {
                previousFileName = fileItem.Filename;
                fileItem.Filename = new StringBuilder(currentFileName).Append("noMerge").Append(fileItem.Filename.Replace(currentFileName, string.Empty)).ToString();
                fileItem.FullDestinationPath = fileItem.FullDestinationPath.Replace(previousFileName, fileItem.Filename);
            }
        }

        /// <summary>
        /// If the reload throws, the error is only logged and the current settings object stays in
        /// use for the union.
        /// </summary>
        private void RefreshConnections(IEnumerable<ConnectionSettings> oldConnections)
        {
            try
            {
                this.settings = ApplicationSettings.Load();
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
            }
            // Union keeps the snapshot order first and then appends connections from the reloaded
            // settings not already present.
            IEnumerable<ConnectionSettings> mergedList = oldConnections.Union(this.settings.ClientConnection.Connections);

            this.settings.ClientConnection = new ClientConnection(mergedList.ToList(), this.settings.ClientConnection.ClientSetting);
        }

        /// <summary>
        /// Connections flagged local always return false; a non-local one returns true only when
        /// both names are non-blank and equal ignoring case, for example Repo and REPO.
        /// </summary>
        private bool IsLikeLocalConnection(ConnectionSettings currentConnection)
        {
            if (currentConnection.IsLocalConnection)
            {
                return false;
            }

            string localProfileXmlDownloadConnectionName = this.settings.ClientConnection.GetLocalProfileXmlDownloadConnectionName;
            if (String.IsNullOrWhiteSpace(currentConnection.ConnectionName) || String.IsNullOrWhiteSpace(localProfileXmlDownloadConnectionName))
            {
                return false;
            }

            return currentConnection.ConnectionName.Equals(localProfileXmlDownloadConnectionName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Builds a new wrapper with an empty file list but the same registry entries and copies
        /// over only matching files; if FileList is null the argument is left unchanged.
        /// </summary>
        private void FilterConnectionFiles(ref FileListWrapper allItemList)
        {
            FileListWrapper newItemList = new FileListWrapper(new List<UpdaterFile>(), allItemList.RegistryEntries);
            ConnectionLocations c = new ConnectionLocations();

            if (allItemList.FileList != null)
            {
                foreach (var fileItem in allItemList.FileList)
                {
                    if (ItemIsConnection(fileItem, c))
                    {
                        newItemList.FileList.Add(fileItem);
                    }
                }

                allItemList = newItemList;
            }
        }

        /// <summary>
        /// The new wrapper shares the file list and starts with no registry values; it replaces the
        /// argument only when merging is allowed and registry entries exist.
        /// </summary>
        private void FilterConnectionRegistryEntries(ref FileListWrapper allItemList)
        {
            FileListWrapper newItemList = new FileListWrapper(allItemList.FileList, new List<RegistryValue>());
            if (!this.settings.NoMerge)
            {
                ConnectionLocations c = new ConnectionLocations();

                if (allItemList.RegistryEntries != null)
                {
                    foreach (var regItem in allItemList.RegistryEntries)
                    {
                        if (ItemIsConnection(regItem, c))
                        {
                            newItemList.RegistryEntries.Add(regItem);
                        }
                    }
                    allItemList = newItemList;
                }
            }
        }
        

        /// <summary>
        /// Matches when the value's key contains the location's root key name, a backslash and the
        /// subkey path, compared in lower case, so a deeper subkey also matches.
        /// </summary>
        private bool ItemIsConnection(RegistryValue regValue, ConnectionLocations connectionLocations)
        {
            if (regValue == null && connectionLocations == null)
            {
                return false;
            }

            foreach (var location in connectionLocations.RegistryKeyLocations)
            {
                string key = location.Key.Name + @"\" + location.Value;
                if (regValue.Key.ToLower().Contains(key.ToLower()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each location becomes an unanchored, case-insensitive regex: Escape turns each asterisk
        /// into a backslash-asterisk, and the Replace turns that into a word-character run.
        /// Example: a pattern ending conn*.xml becomes conn, then \w*, then \.xml, matching
        /// connA.xml or conn.xml anywhere in the destination path.
        /// </summary>
        private bool ItemIsConnection(UpdaterFile file, ConnectionLocations connectionLocations)
        {

            foreach (var location in connectionLocations.CommonLocations)
            {
                string pth = SDHelper.PathCombine(location.Key, location.Value);
                pth = System.Text.RegularExpressions.Regex.Escape(pth).Replace("*", "w*");
                System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(pth, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // Backslashes in the destination path become the platform separator before
                // matching.
                var match = regEx.Match(file.FullDestinationPath.Replace('\\', Path.DirectorySeparatorChar));
                if (match.Success)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Called before each connection is processed; the dynamic file list flag follows the
        /// connection's UseLocalConnection, and ApplySourceToFiles is reset to the caller's saved
        /// value. It does nothing when settings is null.
        /// </summary>
        private void SetFlagsOnSettingsForLocalAndOnlineCurrentConnection(bool applySourceToFiles, ConnectionSettings currentConnection)
        {
            if (this.settings != null)
            {
                /* 1 Need to save local file or not depends on the type of connection.*/
                this.settings.UseDynamicFileList = currentConnection.UseLocalConnection;

                /* 2 Need to ignore Source/Remote computer depends on the type of connection.*/
                this.settings.ApplySourceToFiles = applySourceToFiles;
            }
        }

        /// <summary>
        /// Validates prerequisites of every connection and collects the UI messages of failed
        /// items; the per-connection flag changes are undone at the end so later stages see the
        /// original values.
        /// </summary>
        private List<string> CheckPrerequisitesAllConnections()
        {
            List<string> allConnectionsFailedPreReqValidations = new List<string>();
            bool originalDynamicValue = this.settings.UseDynamicFileList;
            bool originalApplySourceToFilesSetting = this.settings.ApplySourceToFiles;


            this.progressIterator.MoveNext(); //2
            OnProgressChanged(this.CreateMainProgressEventArgs(SDResourceProvider.Instance.UpdateResourceText.CheckingPrerequisites,false));
            // One cache for all connections, so an item already validated for an earlier
            // connection is not validated or reported again.
            PrerequisiteCache preReqCache = new PrerequisiteCache();
            foreach (var connectionsettings in this.settings.ClientConnection.Connections)
            {
                SetFlagsOnSettingsForLocalAndOnlineCurrentConnection(originalApplySourceToFilesSetting, connectionsettings);
                var currentValidationResult = CheckPrerequisites(connectionsettings, preReqCache);
                if (currentValidationResult.Count > 0)
                {
                    allConnectionsFailedPreReqValidations.AddRange(currentValidationResult);
                }
            }
            if (this.settings.UseDynamicFileList != originalDynamicValue)
            {
                this.settings.UseDynamicFileList = originalDynamicValue;
            }
            if (this.settings.ApplySourceToFiles != originalApplySourceToFilesSetting)
            {
                this.settings.ApplySourceToFiles = originalApplySourceToFilesSetting;
            }

            // The second iterator move positions progress for the Done or failure mark; on failure
            // the bar is set to the maximum value.
            this.progressIterator.MoveNext(); //3

            if (allConnectionsFailedPreReqValidations.Count == 0)
            {
                this.OnProgressChanged(this.CreateMainProgressEventArgs(SDResourceProvider.Instance.CommonResourceText.Done, this.progressIterator.Current.MileStoneStart, true));
            }
            else
            {
                this.OnProgressChanged(this.CreateMainProgressEventArgs(SDResourceProvider.Instance.UpdateResourceText.FailedToValidatePrerequisite, ProgressMileStoneConfig.ProgressMaxValue, false));
            }
            return allConnectionsFailedPreReqValidations;
        }

        /// <summary>
        /// Returns the UI messages of failed items. Having no prerequisite file, failing to
        /// download it, or any exception all give a list with no failures beyond those already
        /// added, so prerequisites do not block the update in those cases.
        /// </summary>
        private List<string> CheckPrerequisites(ConnectionSettings currentConnection, PrerequisiteCache prerequisiteCache)
        {
            List<string> failedValidations = new List<string>();
            try
            {
                UpdaterFile preReqXml = PrerequisiteXmLfromSource(currentConnection.SourceURL);
                if (preReqXml == null)
                {
                    return failedValidations;
                }

                // The cache folder for the file is created first so the transfer has a destination
                // directory.
                if (!Directory.Exists(Path.GetDirectoryName(preReqXml.FullCacheDestinationPath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(preReqXml.FullCacheDestinationPath));
                }

                if (!TransferPrerequisiteXml(currentConnection, preReqXml))
                {
                    SharedLogger.Instance.WriteError(string.Format("Failed to transfer prerequisite file: {0}", ApplicationSettings.SourcePrerequisiteFilePath));
                    return failedValidations;
                }

                List<PrerequisiteContent> prerequisiteItems = PrerequisiteHelper.LoadFromFile(preReqXml.FullCacheDestinationPath);
                foreach (PrerequisiteContent element in prerequisiteItems)
                {
                    // Skipped items were validated earlier in this run; their result is neither
                    // shown again nor added to this connection's failures.
                    if (!prerequisiteCache.IsItemAlreadyValidated(element))
                    {
                        // Validation gets the cache too, so a validator can consult items checked
                        // earlier.
                        bool result = new PrerequisiteValidator(element, prerequisiteCache).Validate();
                        prerequisiteCache.AddValidatedItemToCache(element, result);
                        ShowPrerequisiteValidationMessage(element.UIMessage, result);

                        if (!result)
                        {
                            failedValidations.Add(element.UIMessage);
                            ShowPrerequisiteErrorMessage(element.ErrorMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError("Error checking prerequisites: " + ex.Message);
            }
            return failedValidations;
        }

        /// <summary>
        /// Logs and shows Ok or Failed for one prerequisite item.
        /// </summary>
        private void ShowPrerequisiteValidationMessage(string uiMessage, bool result)
        {
            string state = result ? SDResourceProvider.Instance.CommonResourceText.Ok : SDResourceProvider.Instance.CommonResourceText.Failed;
            string message = string.Format(SDResourceProvider.Instance.UpdateResourceText.ValidatingWithParam, uiMessage, state);
            SharedLogger.Instance.WriteInfo(message);
            OnProgressChanged(CreateMainProgressEventArgs(message, false));
        }

        private void ShowPrerequisiteErrorMessage(string errorMessage)
        {
            string message = string.Format("Message: {0}", errorMessage);
            SharedLogger.Instance.WriteInfo(message);
            // Shown as a warning-level progress event using the current scheduled flag.
            OnProgressChanged(new TransferProgressEventArgs(message, isScheduledRun, TransferProgressLevel.Warning, false));
        }

        /// <summary>
        /// Writes every registry entry in the list, creating or overwriting the value, and records
        /// it in the handler; a failed write is logged and skipped. The returned count is of
        /// successful writes, not of values that were new.
        /// </summary>
        private int AddNewRegistryEntries(FileListWrapper allFiles)
        {
            int newRegCount = 0;
            KeyValueRegistryComparer comparer = new KeyValueRegistryComparer();
            foreach (RegistryValue entry in allFiles.RegistryEntries)
            {
                try
                {
                    // Entry values go through the mapper before writing, so the stored value may
                    // differ from the raw entry value.
                    object value = RegValueMapper.MapSpecialValue(entry);
                    Registry.SetValue(entry.Key, entry.Name, value, entry.Kind);
                    newRegCount++;
                    installedFilesListHandler.Add(entry);
                }
                catch (Exception ex)
                {
                    SharedLogger.Instance.WriteError("Cannot add key " + entry.Key + " " + entry.Name + System.Environment.NewLine + ex.Message);
                }
            }
            return newRegCount;
        }

        /// <summary>
        /// Values the handler recorded as installed but that are missing from the new list,
        /// compared with KeyValueRegistryComparer, are deleted. Example: installed A, B, C and new
        /// list A, C, so B is deleted.
        /// </summary>
        private void UpdateRegistryEntries(FileListWrapper allFiles, ref int deletedRegCount)
        {
            SharedLogger.Instance.WriteInfo("Updating registry values...");
            KeyValueRegistryComparer comparer = new KeyValueRegistryComparer();
            
            List<RegistryValue> allFilesListItems = installedFilesListHandler.RegistryEntries.Except(allFiles.RegistryEntries, comparer).ToList();
            
            DeleteRegistryFromCacheAndDestination(allFilesListItems, ref deletedRegCount);
        }

        /// <summary>
        /// Opens each value's subkey writable and deletes the value without throwing if the value
        /// is absent; a missing key is logged, not counted, but still removed from the handler so
        /// it is not retried.
        /// </summary>
        private void DeleteRegistryFromCacheAndDestination(IEnumerable<RegistryValue> oldRegValues, ref int deletedRegCount)
        {
            foreach (RegistryValue regValue in oldRegValues)
            {
                try
                {
                    using (RegistryKey key = regValue.BaseKey.OpenSubKey(regValue.SubKey, true))
                    {
                        if (key == null) //Some keys dont exist
                        {
                            SharedLogger.Instance.WriteInfo("Cannot find key " + regValue.Key + " " + regValue.Name);
                        }
                        else
                        {
                            key.DeleteValue(regValue.Name, false); //Remove value if exist
                            // After the value goes, the RegistryValue's own cleanup runs on the
                            // key; the deletion counter only rises when the key existed.
                            regValue.CleanupKey();
                            deletedRegCount++;
                            SharedLogger.Instance.WriteInfo("Deleted key " + regValue.Key + " " + regValue.Name);
                        }
                        installedFilesListHandler.Remove(regValue);
                    }
                }
                catch (Exception ex)
                {
                    // A failure leaves the entry in the handler, so the next run tries again.
                    if (regValue != null)
                    {
                        SharedLogger.Instance.WriteError("Cannot delete key " + regValue.Key + " " + regValue.Name + System.Environment.NewLine + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false to make Execute cancel when the user declines to close running apps or
        /// cancellation is pending after deletion; the counter is added to even in the latter case.
        /// </summary>
        private bool DeleteObsolateFiles(FileListWrapper allFiles, ref int deletedFilesCount)
        {
            SharedLogger.Instance.WriteInfo("Cleaning obsolete files.");
            this.OnProgressChanged(this.CreateMainProgressEventArgs(SDResourceProvider.Instance.UpdateResourceText.DeletingObsoleteFiles, false));

            // Computed here only to decide whether anything needs deleting and which files to
            // check for running apps; DeleteObsoleteFiles asks the handler again.
            var obsoleteFilesPendingDelete = installedFilesListHandler.FilesToDelete(allFiles.FileList);
            int deletedFiles = 0;
            if (obsoleteFilesPendingDelete.Count() > 0)
            {
                if (this.settings.ClientConnection.ClientSetting.ProcessValidationEnabled &&
                    !this.CheckForRunningApps(obsoleteFilesPendingDelete))
                {
                    return false;
                }

                this.DeleteObsoleteFiles(allFiles.FileList, ref deletedFiles);
            }

            if (deletedFiles > 0)
            {
                this.OnProgressChanged(this.CreateMainProgressEventArgs(SDResourceProvider.Instance.CommonResourceText.Done, true));
            }
            else
            {
                this.OnProgressChanged(this.CreateMainProgressEventArgs(SDResourceProvider.Instance.CommonResourceText.NoChanges, true));
            }

            deletedFilesCount += deletedFiles;

            if (this.CancellationPending)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Removes connection-defining files and registry values that the handler recorded, using
        /// the same location matching as the preflight filters; when no handler exists nothing is
        /// removed.
        /// </summary>
        private void CleanPreviousClientConnetions(ref int deletedFilesCount, ref int deletedRegistryCount)
        {
            if (installedFilesListHandler != null)
            {
                var installedFilesOnConnections = installedFilesListHandler.InstalledConnectionFiles(ItemIsConnection, new ConnectionLocations());
                this.DeleteFilesFromCacheAndDestination(installedFilesOnConnections, ref deletedFilesCount);

                var installedRegistriesOnConnections = installedFilesListHandler.InstalledConnectionRegistries(ItemIsConnection, new ConnectionLocations());
                this.DeleteRegistryFromCacheAndDestination(installedRegistriesOnConnections, ref deletedRegistryCount);
            }
        }

        /// <summary>
        /// Copies files from the cache to their final destinations for the list built from all
        /// connections, and adds the number of successful copies to the counter.
        /// </summary>
        private bool TransferFilesFromCacheToDestination(FileListWrapper filesToUpdate, ref int updatedFilesCount)
        {
            SharedLogger.Instance.WriteInfo("Copy files from Cache to Office folders.");
            using (ITransferer h = new CopyTransferer(null, PathType.Cache, PathType.Office, true, null))
            {
                // Works on a deep clone so transferer changes do not touch the caller's list,
                // which is still needed for obsolete-file deletion and registry steps.
                h.TransferFileList = filesToUpdate.FileList.DeepClone();

                h.InstalledFilesHandler = this.installedFilesListHandler;
                h.RemoveDuplicates();
                if (h.TransferFileList.Count > 0)
                {
                    // When process validation is enabled, files in use by running apps must be
                    // freed first; the user declining returns false, which Execute treats as a
                    // cancel.
                    if (this.settings.ClientConnection.ClientSetting.ProcessValidationEnabled &&
                        !this.CheckForRunningApps(h.TransferFileList))
                    {
                        return false;
                    }

                    // Progress is hooked only for this transfer and unhooked afterwards so the
                    // handler is not attached twice on a later call.
                    h.ProgressChanged += this.TransferProgressChanged;
                    //Transfer each file from Cache to respective destination.
                    h.DownloadTransfer();
                    h.ProgressChanged -= this.TransferProgressChanged;
                }

                // Any copy error aborts the run: the failed results are logged and a translated
                // exception is thrown, which reaches RunWorkerCompleted as e.Error.
                if (h.HasErrors)
                {
                    IEnumerable<TransferResult> results = h.Results.Where(res => res.Error != null);

                    SharedLogger.Instance.WriteError(results);
                    throw FileAccessError.GetTranslatedException(results);
                }

                SharedLogger.Instance.WriteInfo("All files are copied to MsOffice folders.");
                updatedFilesCount += h.Results.Where(c => c.Status == TransferStatus.Success).Count();
            }
            return true;
        }

        /// <summary>
        /// Downloads one connection's files from source to cache with compression, then unzips
        /// successful archives in place; any download error throws and ends the whole run.
        /// </summary>
        private bool TransferFilesToCache(ConnectionSettings connectionsettings, FileListWrapper filesToUpdate, ref int downloadedFilesCount)
        {
            //Download to Cache
            SharedLogger.Instance.WriteInfo(string.Format("Download files from source {0} started.",connectionsettings.ConnectionDisplayName));
            using (ITransferer transfererOfficeFromSource = new FiletransfererFactory().CreateTransferer(connectionsettings, PathType.Source, PathType.Cache, true, Compressor.Default))
            {
                transfererOfficeFromSource.TransferFileList = filesToUpdate.FileList.DeepClone();
                transfererOfficeFromSource.RemoveDuplicates();

                if (this.showFueUiLimit > 0)
                {
                    // Example: with a limit of 200 and 350 files the latch becomes true and stays
                    // true; with 150 files the assignment is false, which the latch ignores if
                    // already set.
                    FuUiLimitExceeded = transfererOfficeFromSource.TransferFileList.Count > this.showFueUiLimit;
                }
                if (FuUiLimitExceeded)
                    SendCurrentConnectionNameToProgressBox(connectionsettings);

                transfererOfficeFromSource.ProgressChanged += this.TransferProgressChanged;
                transfererOfficeFromSource.DownloadTransfer();
                transfererOfficeFromSource.ProgressChanged -= this.TransferProgressChanged;

                if (transfererOfficeFromSource.HasErrors)
                {
                    var results = transfererOfficeFromSource.Results.Where(res => res.Error != null);
                    SharedLogger.Instance.WriteError(results);
                    SharedLogger.Instance.WriteInfo(transfererOfficeFromSource.ErrorMessages);
                    throw new IOException(String.Format("Download failed from {0}", connectionsettings.ConnectionDisplayName));
                }
                else
                {
                    SharedLogger.Instance.WriteInfo(string.Format("Download from source {0} completed.", connectionsettings.ConnectionDisplayName));
                }

                if (this.CancellationPending)
                {
                    return false;
                }

                // Only successful transfers are counted and passed to the unzip step, so unchanged
                // or failed files are not unpacked.
                List<TransferResult> successTransfers = transfererOfficeFromSource.Results.Where(c => c.Status == TransferStatus.Success).ToList();
                downloadedFilesCount += successTransfers.Count();

                SharedLogger.Instance.WriteInfo("Inplace(in Cache) unzip of files.");
                // The original, uncloned list is passed so unzipping works on the caller's
                // entries.
                ClientSyncHelper.UnzipCachedZipFiles(filesToUpdate, successTransfers);

                if (this.CancellationPending)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Does nothing and returns true unless signing is required; otherwise downloads the
        /// signature file and compares its hash with the checksum of the given list, ignoring case.
        /// A missing signature, empty hash or mismatch throws, failing the run.
        /// </summary>
        private bool TransferSignatureFile(ConnectionSettings connectionsettings, FileListWrapper allFiles)
        {
            
            if (settings.SigningRequired)
            {
                {
                    UpdaterFile allSignatureXmlfromSource = GetSignatureFromSource(connectionsettings);
                    using (ITransferer transfererFilesFromSource = new FiletransfererFactory().CreateTransferer(connectionsettings, PathType.Source, PathType.Cache, false, null))
                    {
                        transfererFilesFromSource.TransferFileList = new List<UpdaterFile> { allSignatureXmlfromSource };

                        // Cancellation is checked before the download starts; a false return makes
                        // Execute cancel.
                        if (this.CancellationPending)
                        {
                            return false;
                        }

                        transfererFilesFromSource.DownloadTransfer();
                        if (transfererFilesFromSource.HasErrors)
                        {
                            SharedLogger.Instance.WriteError(string.Format("Failed to download signature from {0} ", connectionsettings.ConnectionDisplayName));
                            throw new InvalidOperationException(string.Format("Failed to download signature from {0}", connectionsettings.ConnectionDisplayName));
                        }
                    }
                    //Verify Signature
                    Signature signature = Compressor.Default.Load<Signature>(allSignatureXmlfromSource.FullCacheDestinationPath);
                    if (signature == null || string.IsNullOrEmpty(signature.HashValue) || !signature.HashValue.Equals(allFiles.GetLocalChecksum(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        throw new InvalidOperationException(string.Format("Repository data is corrupted. Repository name {0}", connectionsettings.ConnectionDisplayName));
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Downloads the prerequisite file into the cache; errors are logged and returned as false,
        /// not thrown, so the caller can treat a missing prerequisite file as no prerequisites.
        /// </summary>
        private bool TransferPrerequisiteXml(ConnectionSettings connectionsettings, UpdaterFile prerequisiteXMLfromSource)
        {
            //Download prerequisite zip from source.
            using (ITransferer transfererCentralOfficeFromSource = new FiletransfererFactory().CreateTransferer(connectionsettings, PathType.Source, PathType.Cache, false, null))
            {
                transfererCentralOfficeFromSource.TransferFileList = new List<UpdaterFile>() { prerequisiteXMLfromSource };

                if (this.CancellationPending)
                {
                    return false;
                }

                SharedLogger.Instance.WriteInfo("Download prerequisite.xml started.");

                transfererCentralOfficeFromSource.ProgressChanged += this.TransferProgressChanged;
                transfererCentralOfficeFromSource.DownloadTransfer();
                transfererCentralOfficeFromSource.ProgressChanged -= this.TransferProgressChanged;

                if (transfererCentralOfficeFromSource.HasErrors)
                {
                    SharedLogger.Instance.WriteError("Failed to download prerequisite.xml.");
                    return false;
                }
                else
                {
                    SharedLogger.Instance.WriteInfo("Download prerequisite.xml completed.");
                }
            }
            return true;
        }

        /// <summary>
        /// With the dynamic file list off the file list is fetched from the source; with it on, one
        /// is generated from the source location. The flag is set per connection before this is
        /// called.
        /// </summary>
        private UpdaterFile FilelistXmLfromSource(string sourceUrl)
        {
            if (!this.settings.UseDynamicFileList)
            {
                return ClientSyncHelper.GetOFilelistXMLfromSource(sourceUrl);
            }
            else
            {
                return ClientSyncHelper.GenerateFileList(sourceUrl);
            }
        }

        /// <summary>
        /// Same switch as FilelistXmLfromSource: generate from the folder in dynamic mode, else
        /// download the prerequisite file.
        /// </summary>
        private UpdaterFile PrerequisiteXmLfromSource(string sourceUrl)
        {
            return this.settings.UseDynamicFileList ? GeneratePrerequisiteXml(sourceUrl) : GetPrerequisiteXMLfromSource(sourceUrl);
        }

        /// <summary>
        /// Asks the handler which installed files are not in the new list and deletes them from
        /// destination and cache.
        /// </summary>
        private void DeleteObsoleteFiles(List<UpdaterFile> filesToUpdate, ref int deletedFilesCount)
        {
            var listFilesToDelete = installedFilesListHandler.FilesToDelete(filesToUpdate);
            DeleteFilesFromCacheAndDestination(listFilesToDelete, ref deletedFilesCount);
        }

        /// <summary>
        /// Loops over a snapshot of the sequence while entries are removed from the handler. Each
        /// file is deleted at its destination and in the cache, removing empty parent folders; the
        /// counter rises after the destination deletion, so a later cache failure still counts it.
        /// </summary>
        private void DeleteFilesFromCacheAndDestination(IEnumerable<UpdaterFile> listFilesToDelete, ref int deletedFilesCount)
        {
            int count = 0;
            int total = listFilesToDelete.Count();
            foreach (UpdaterFile file in listFilesToDelete.ToList<UpdaterFile>())
            {
                try
                {
                    FileManager.DeleteFile(file.FullDestinationPath, cleanParentIfEmpty: true, relativePath: file.DestinationRawPath);
                    OnProgressChanged(new TransferProgressEventArgs(string.Format(SDResourceProvider.Instance.CleanUpResourceText.FileDeletedWithParam, file.FullDestinationPath), isScheduledRun));
                    deletedFilesCount++;

                    //Delete cache file
                    FileManager.DeleteFile(file.FullCacheDestinationPath, cleanParentIfEmpty: true, relativePath: file.DestinationRawPath);
                    OnProgressChanged(new TransferProgressEventArgs(string.Format(SDResourceProvider.Instance.CleanUpResourceText.FileDeletedWithParam, file.FullCacheDestinationPath), isScheduledRun));
                    installedFilesListHandler.Remove(file);

                }
                catch (Exception ex)
                {
                    SharedLogger.Instance.WriteError("Unable to delete obsolete file." + file.FullDestinationPath + ex.Message);
                }
                finally
                {
                    count++;
                    // Runs for every file, success or not, so progress reaches total. Example: 4
                    // files give steps 1 to 4 of 4.
                    this.TransferProgressChanged(this, new TransferProgressEventArgs(SDResourceProvider.Instance.CleanUpResourceText.DeletingInProcess, count, total, this.isScheduledRun));
                }
            }
        }

        /// <summary>
        /// Repeats the modal close-apps dialog until no blocking app remains or the user chooses
        /// not to continue; returns false only in the latter case.
        /// </summary>
        private bool CheckForRunningApps(IEnumerable<UpdaterFile> currentFiles)
        {
            CheckRunningApps checkRunningApps = new CheckRunningApps();
            checkRunningApps.CheckForRunningApp(currentFiles);

            while (!checkRunningApps.UpdateCanContinue)
            {
                using (CloseRunningAppsForm closingForm = new CloseRunningAppsForm(checkRunningApps.RunningAppsToCloseList))
                {
                    closingForm.ShowDialog();
                    if (!closingForm.ContinueUpdate)
                    {
                        return false;
                    }
                }
                checkRunningApps.CheckForRunningApp(currentFiles);
            }
            return true;
        }

        /// <summary>
        /// Splits the current milestone evenly across connections and places the file progress in
        /// the current connection's slice. Example: duration 30 with 3 connections gives 10 each;
        /// the second connection at 5 of 10 gives 10 + 10/10*5 = 15.
        /// </summary>
        protected override int CalculateCurrentProgressValue(TransferProgressEventArgs e)
        {
            int totalDuration = this.progressIterator.Current.MileStoneDuration / this.settings.ClientConnection.Connections.Count();
            int connectionIndex = 1;
            if(this.currentConnectionSettings != null)
            {
                // IndexOf uses ConnectionSettings equality; a connection not in the list gives -1,
                // so index 0 and a negative slice start.
                connectionIndex = this.settings.ClientConnection.Connections.ToList().IndexOf(currentConnectionSettings) + 1;
            }
            return Convert.ToInt32(((decimal)((connectionIndex - 1) * totalDuration) + (totalDuration / (decimal)e.Maximum * (decimal)e.Value)));
        }
		#endregion
        
        #region Properties
        protected override bool IsScheduledRun
        {
            // A scheduled run counts as not scheduled once the UI limit latch is set.
            get { return this.isScheduledRun && !FuUiLimitExceeded; }
        }
        protected override IEnumerator<ProgressMileStoneConfig.ProgressMileStoneItem> ProgressIterator
        {
            get { return this.progressIterator; }
        }
        /// <summary>
        /// True when settings load without throwing and return an object; a load error is logged
        /// and gives false.
        /// </summary>
        public bool DefaultConnectionExists
        {
            get
            {
                ApplicationSettings checkSettings = null;
                try
                {
                    checkSettings = ApplicationSettings.Load();
                }
                catch (Exception ex)
                {
                    SharedLogger.Instance.WriteError(ex);
                }
                return checkSettings != null;
            }
        }
        #endregion
    }
}
