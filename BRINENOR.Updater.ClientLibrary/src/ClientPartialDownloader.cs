/*
 * Downloads one selected subfolder of a remote repository into a new temporary folder and returns
 * it as a partial profile folder. The caller passes a PartialDownloadClientConnection. Execute
 * checks that the selected path lies under the connection's source, then fetches the full file
 * list, filters it to the selected path and downloads those files. The progressIterator field is
 * shared by Execute, TransferPartialRepoToTemp and CalculateCurrentProgressValue, so each MoveNext
 * changes the milestone that later progress is scaled into. RunWorkerCompleted turns the outcome
 * into one finished notification carrying either the cancellation, the error or the ProfileFolder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using BRINENOR.Updater.CommonLibrary;
using BRINENOR.Updater.CommonLibrary.Encryption;
using BRINENOR.Updater.CommonLibrary.FileTransferObjects;
using BRINENOR.Updater.CommonLibrary.Logging;
using BRINENOR.Updater.CommonLibrary.Profile;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using BRINENOR.Updater.CommonLibrary.Resources;
using BRINENOR.Updater.CommonLibrary.Util;
using BRINENOR.Updater.FileTransferObjects;
using ProfileConfiguration = BRINENOR.Updater.CommonLibrary.Profile.ProfileConfiguration;

namespace BRINENOR.Updater.ClientLibrary
{
  public class ClientPartialDownloader : ClientBaseSync
  {
    /// <summary>
    /// Milestones for the current run, moving from initialized to receiving to done. Execute
    /// replaces it at the start of each run, and the ProgressIterator getter creates it if it is
    /// still null.
    /// </summary>
    private IEnumerator<ProgressMileStoneConfig.ProgressMileStoneItem> progressIterator;

    /// <summary>
    /// isScheduled is ignored here. Execute casts the worker argument to
    /// PartialDownloadClientConnection, so that is the type expected.
    /// </summary>
    public override void StartUpdater(ITransferParam argument, bool isScheduled = false)
    {
      StartTransfer(argument);
    }

    /// <summary>
    /// Not supported: a partial download needs its connection and selected path.
    /// </summary>
    public override void StartUpdater(bool isScheduled)
    {
      throw new NotSupportedException("A partial download needs its connection; use the StartUpdater method taking it.");
    }

    protected override void Execute(DoWorkEventArgs e)
    {
      // A direct cast, so an argument of another type throws InvalidCastException. A null
      // argument, or one without a connection, ends the work with no result set.
      PartialDownloadClientConnection partialDownloadConnection = (PartialDownloadClientConnection)e.Argument;
      if (partialDownloadConnection == null || partialDownloadConnection.Connection == null)
      {
        return;
      }
      var connectionSettings = partialDownloadConnection.Connection.DefaultConnectionSettings;

      // Check if the folder is not a valid subfolder from the repository
      if (!partialDownloadConnection.SelectedPath.ToString().Contains(connectionSettings.Source.ToString()))
      {
        throw new Exception(SDResourceProvider.Instance.PublishResourceText.PartialRepositoryPathIsInvalid);
      }

      OnProgressChanged(CreateMainProgressEventArgs(SDResourceProvider.Instance.UpdateResourceText.UpdateInitialized, 0));
      // A new iterator makes every run start from its first milestone. The MoveNext that follows
      // positions it on that milestone.
      progressIterator = new PartialDownloadProgressIterator().GetEnumerator();
      ProgressIterator.MoveNext();
      // Cancellation is checked only between stages. On cancel, e.Result stays unset and e.Cancel
      // marks the run as cancelled.
      if (this.CancellationPending)
      {
        e.Cancel = true;
        return;
      }

      // Download the selected partial repository to a temporary folder.
      int downloadedFilesCount = 0;
      // Returns the temp root that holds both the downloaded file list and its files subfolder.
      // The count is accumulated from zero inside the transfer.
      Uri tempSavedPartialRepo = TransferPartialRepoToTemp(partialDownloadConnection.SelectedPath, connectionSettings, ref downloadedFilesCount);
      if (this.CancellationPending)
      {
        e.Cancel = true;
        return;
      }

      // Additional Path information of the downloaded profile folder to find the correct target folder (temp) when pulling files
      string partialPathInformation = Uri.UnescapeDataString(connectionSettings.Source.MakeRelativeUri(partialDownloadConnection.SelectedPath).ToString());
      if (partialPathInformation == "files" || partialPathInformation.StartsWith("files/", StringComparison.Ordinal))
      {
        partialPathInformation = partialPathInformation.Remove(0, "files".Length);
      }
      if (partialPathInformation.StartsWith("/"))
      {
        partialPathInformation = partialPathInformation.Remove(0, 1);
      }
      // Gives a backslash relative path under the files folder, matching how the files are laid
      // out locally.
      partialPathInformation = partialPathInformation.Replace("/", "\\");

      // Prepare the result object
      ProfileFolder profileFolder = new ProfileFolder
      {
        Connection = partialDownloadConnection.Connection,
        RootPath = tempSavedPartialRepo.LocalPath,
        Name = "PartialFolder",
        ProfileFolderType = ProfileConfiguration.ProfileType.PartialFolder,
        PartialProfileSelectedPath = partialPathInformation
      };
      // RootPath is the temp root, not its files subfolder. PartialProfileSelectedPath then
      // locates the selection inside files.
      e.Result = profileFolder;
    }

    protected override void RunWorkerCompleted(RunWorkerCompletedEventArgs e)
    {
      // Checked in this order: cancellation first, then the error, and only then is e.Result read.
      if (e.Cancelled)
      {
        // canceled
        SharedLogger.Instance.WriteInfo("Download cancelled.");
        OnUpdateFinished(new UpdateCompletedEventArgs(SDResourceProvider.Instance.CommonResourceText.Cancelled, null, true, true));
      }
      else if (e.Error != null)
      {
        // networkerror or other error
        SharedLogger.Instance.WriteError("Download failed." + e.Error.Message + " Trace: " + e.Error.StackTrace);
        OnUpdateFinished(new UpdateCompletedEventArgs(SDResourceProvider.Instance.CommonResourceText.Error, e.Error, false, true));
      }
      else
      {
        // Transfer completed with no error
        OnUpdateFinished(new UpdateCompletedEventArgs(e.Result, null, false, true));
      }
    }

    protected override IEnumerator<ProgressMileStoneConfig.ProgressMileStoneItem> ProgressIterator
    {
      get
      {
        // Lazy creation keeps the property usable before Execute has set the field.
        if (progressIterator == null)
        {
          progressIterator = new PartialDownloadProgressIterator().GetEnumerator();
        }
        return progressIterator;
      }
    }

    protected override bool IsScheduledRun
    {
      get { return false; }
    }

    protected override int CalculateCurrentProgressValue(TransferProgressEventArgs e)
    {
      int currentMilestoneDuration = ProgressIterator.Current.MileStoneDuration;
      // The decimal division keeps the fraction. For example, duration 40, Maximum 200 and Value
      // 50 give 40/200*50 = 10, where integer division would give 0. A Maximum of 0 throws
      // DivideByZeroException.
      return Convert.ToInt32(((decimal)currentMilestoneDuration / e.Maximum) * e.Value);
    }

    private Uri TransferPartialRepoToTemp(Uri selectedPath, ConnectionSettings connectionSettings, ref int downloadedFilesCount)
    {
      // Download Filelist.xml
      UpdaterFile filelistXMLfromSource = ClientSyncHelper.GetOFilelistXMLfromSource(connectionSettings.SourceURL);
      // The file list comes from SourceURL, the repository root, so the whole list is downloaded
      // and filtered locally.
      string localTempLocation = TransferFilelistXml(connectionSettings, filelistXMLfromSource);

      SharedLogger.Instance.WriteInfo("Local temp location: " + localTempLocation);

      // Read Filelist of the temp location
      Uri fileListPath = new Uri(SDHelper.PathCombine(localTempLocation, filelistXMLfromSource.SourceRawPath));
      SharedLogger.Instance.WriteInfo("FileListPath: " + fileListPath.ToString());
      // The local copy sits at the temp root joined with the entry's SourceRawPath.
      FileListWrapper filesToUpdate = FileListWrapper.LoadFromFile(fileListPath.LocalPath);

      // Filter filelist by selected path
      IEnumerable<UpdaterFile> partialFilelist = (from fileItem in filesToUpdate.FileList
                                                  where new Uri(SDHelper.PathCombine(fileItem.SourceBasePath, fileItem.SourceRawPath)).ToString().Contains(selectedPath.ToString())
                                                  select fileItem);
      // The query keeps each entry whose combined base and raw source URI text contains the
      // selected path text. This is the same substring rule used in Execute.
      SharedLogger.Instance.WriteInfo("Selectedpath for partial repo: " + selectedPath.ToString());
      // Count() runs the lazy query once, and the ToList below runs the filter again.
      SharedLogger.Instance.WriteInfo("Number of files to download: " + partialFilelist.Count());
      // From here on, the wrapper holds only the filtered entries.
      filesToUpdate.FileList = partialFilelist.ToList();

      // Files go into a files subfolder, which is why Execute strips the leading "files" from the
      // relative path.
      string tempDirectoryFilesPath = SDHelper.PathCombine(localTempLocation, "files");

      // Moves to the receiving milestone, whose start value is reported before the download
      // begins.
      ProgressIterator.MoveNext();
      if (!string.IsNullOrEmpty(connectionSettings.ConnectionName))
      {
        OnProgressChanged(CreateMainProgressEventArgs(string.Format(SDResourceProvider.Instance.UpdateResourceText.ReceivingUpdateWithParam, connectionSettings.ConnectionName), ProgressIterator.Current.MileStoneStart));
      }
      else
      {
        OnProgressChanged(CreateMainProgressEventArgs(SDResourceProvider.Instance.UpdateResourceText.ReceivingUpdate, ProgressIterator.Current.MileStoneStart));
      }
      TransferFilesToTempDirectory(connectionSettings, filesToUpdate, tempDirectoryFilesPath, ref downloadedFilesCount);

      // Moves to the final milestone. Done or NoChanges is chosen from the number of successfully
      // transferred files.
      ProgressIterator.MoveNext();
      if (downloadedFilesCount > 0)
      {
        OnProgressChanged(CreateMainProgressEventArgs(SDResourceProvider.Instance.CommonResourceText.Done, ProgressIterator.Current.MileStoneStart, true));
      }
      else
      {
        OnProgressChanged(CreateMainProgressEventArgs(SDResourceProvider.Instance.CommonResourceText.NoChanges, ProgressIterator.Current.MileStoneStart, true));
      }
      return new Uri(localTempLocation);
    }

    private string TransferFilelistXml(ConnectionSettings connectionSettings, UpdaterFile filelistXMLfromSource)
    {
      // Download filelist.xml to temp.
      string localTempLocation = SDHelper.PathCombine(Path.GetTempPath(), Guid.NewGuid().ToString());
      // A GUID-named folder gives each run its own location under the system temp path.
      if (!Directory.Exists(localTempLocation))
      {
        Directory.CreateDirectory(localTempLocation);
      }

      using (ITransferer transferer = new FiletransfererFactory().CreateTransferer(connectionSettings, PathType.Url, PathType.Local, false))
      {
        transferer.CustomDestinationDirectory = localTempLocation;
        transferer.TransferFileList = new List<UpdaterFile>() { filelistXMLfromSource };

        SharedLogger.Instance.WriteInfo(string.Format("Download filelist.xml started from {0}.", connectionSettings.ConnectionDisplayName));
        transferer.DownloadTransfer();
        // A failed file list download stops the run here, before any repository file is requested.
        if (transferer.HasErrors)
        {
          SharedLogger.Instance.WriteError(string.Format("Failed to download filelist.xml from {0}. ", connectionSettings.ConnectionDisplayName));
          throw new InvalidOperationException(string.Format("Failed to download filelistxml from {0}. ", connectionSettings.ConnectionDisplayName));
        }

        SharedLogger.Instance.WriteInfo(string.Format("Download filelist.xml completed from {0} ", connectionSettings.ConnectionDisplayName));
      }
      return localTempLocation;
    }

    private void TransferFilesToTempDirectory(ConnectionSettings connectionSettings, FileListWrapper filesToUpdate, string localTempLocation, ref int downloadedFilesCount)
    {
      SharedLogger.Instance.WriteInfo(string.Format("Download files from source {0} started.", connectionSettings.ConnectionDisplayName));
      SharedLogger.Instance.WriteInfo(string.Format("Filecount to download: {0}.", filesToUpdate.FileList.Count));
      using (ITransferer transferer = new FiletransfererFactory().CreateTransferer(connectionSettings, PathType.Url, PathType.Local, true, Compressor.Default))
      {
        transferer.CustomDestinationDirectory = localTempLocation;
        // The transferer works on a deep copy, so RemoveDuplicates changes only its own list and
        // not filesToUpdate.FileList.
        transferer.TransferFileList = SDHelper.DeepClone(filesToUpdate.FileList);
        transferer.RemoveDuplicates();

        // Per-file progress events arrive only while DownloadTransfer runs. The handler is
        // detached once it returns.
        transferer.ProgressChanged += TransferProgressChanged;
        transferer.DownloadTransfer();
        transferer.ProgressChanged -= TransferProgressChanged;
        // Any single failure aborts the whole partial download. The failed results and messages
        // are logged before the IOException is thrown.
        if (transferer.HasErrors)
        {
          var errors = transferer.Results.Where((res) => res.Error != null);
          SharedLogger.Instance.WriteError(errors);
          SharedLogger.Instance.WriteInfo(transferer.ErrorMessages);
          throw new IOException(string.Format("Download failed from {0}", connectionSettings.ConnectionDisplayName));
        }
        SharedLogger.Instance.WriteInfo(string.Format("Download from source {0} completed.", connectionSettings.ConnectionDisplayName));

        // Count only successfully downloaded files
        var successfullyDownloadedFiles = transferer.Results.Where((c) => c.Status == TransferStatus.Success).ToList();

        // Only results with status Success are added, so other statuses do not count toward the
        // Done versus NoChanges choice.
        downloadedFilesCount += successfullyDownloadedFiles.Count();

        SharedLogger.Instance.WriteInfo("Inplace(in Cache) unzip of files.");
      }
    }
  }
}
