/*
 * Publishes a local profile folder to its upload connection as a background job that reports
 * progress. Execute fetches the remote filelist xml and builds the local file list. If the remote
 * list could be fetched, it deletes obsolete remote files and uploads the changed ones; otherwise
 * it uploads every local file. After that it saves the resulting list to the profile's
 * FileListPath and uploads the settings folder, but only if anything changed. The list
 * calculations go through ProfileConfig, which must be set before a run. Each phase advances
 * progressIterator, so progress values are measured within the current milestone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using BRINENOR.Updater.CommonLibrary;
using BRINENOR.Updater.CommonLibrary.Encryption;
using BRINENOR.Updater.CommonLibrary.FileTransferObjects;
using static BRINENOR.Updater.CommonLibrary.FileTransferObjects.ProgressMileStoneConfig;
using BRINENOR.Updater.CommonLibrary.Logging;
using BRINENOR.Updater.CommonLibrary.Profile;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using BRINENOR.Updater.CommonLibrary.Profile.Manager;
using BRINENOR.Updater.CommonLibrary.Profile.ProfileConfiguration;
using BRINENOR.Updater.CommonLibrary.Resources;
using BRINENOR.Updater.CommonLibrary.Util;
using BRINENOR.Updater.FileTransferObjects;

namespace BRINENOR.Updater.ClientLibrary
{
    /// <summary>
    /// Extends ClientBaseSync with functions to compile, compare and upload a profile to its destination.
    /// </summary>
    public class ClientUploader : ClientBaseSync
    {
        /// <summary>
        /// Recreated at the start of each Execute. Each phase calls MoveNext before it reports, so
        /// Current marks the slice of the overall bar that the running step fills.
        /// </summary>
        private IEnumerator<ProgressMileStoneItem> progressIterator;

        /// <summary>
        /// Computes the local, online, to-upload and to-delete lists; every list helper below
        /// dereferences it, so a null value fails the run.
        /// </summary>
        private IProfileConfig profileConfiguration;

        public IProfileConfig ProfileConfig
        {
            get
            {
                return this.profileConfiguration;
            }
            set
            {
                this.profileConfiguration = value;
            }
        }

        /// <summary>
        /// Not supported for upload
        /// </summary>
        public override void StartUpdater(bool isScheduled)
        {
            // Always throws; uploads go through the overload that takes an ITransferParam.
            throw new NotSupportedException("IsScheduled parameter is not supported for upload, please use the StartUpdater method not containing this.");
        }

        public override void StartUpdater(ITransferParam argument, bool isScheduled = false)
        {
            // The isScheduled flag is ignored here.
            this.StartTransfer(argument);
        }

        protected override void Execute(DoWorkEventArgs e)
        {
            this.OnProgressChanged(this.CreateMainProgressEventArgs(SDResourceProvider.Instance.UpdateResourceText.UpdateInitialized, 0, false));
            this.OnProgressChanged(this.CreateProgressEventArgs(SDResourceProvider.Instance.UpdateResourceText.Initializing));

            // The first MoveNext makes Current valid before any progress is calculated.
            this.progressIterator = new UploadProgressIterator().GetEnumerator();
            this.progressIterator.MoveNext();

            // Throws InvalidCastException if the worker argument is not a ProfileFolder.
            var profileInfo = (ProfileFolder)e.Argument;

            // Describes the remote filelist xml under the upload SourceURL, which is fetched into
            // the cache folder and diffed against the local files.
            var filelistXMLfromSource = ClientSyncHelper.GetOFilelistXMLfromSource(profileInfo.Connection.UploadConnectionSettings.SourceURL);

            this.progressIterator.MoveNext();

            var result = this.UpdateContentFiles(profileInfo, filelistXMLfromSource);

            // Result is false only when a delete or upload step saw a pending cancellation;
            // transfer errors throw IOException instead, and a failed filelist fetch just selects
            // the upload-everything path.
            if (!result.Result)
            {
                //canceled
                e.Cancel = true;
                return;
            }

            // Any nonzero counter counts as a change. For example, 0 files sent but 1 registry
            // entry added still uploads the settings.
            if (UploadResultContainsChanges(ref result))
            {
                if (!this.UploadSettings(profileInfo))
                {
                    //canceled
                    e.Cancel = true;
                    return;
                }

                // Moves to the final milestone and reports Done at its start.
                this.progressIterator.MoveNext();
                this.OnProgressChanged(this.CreateMainProgressEventArgs(SDResourceProvider.Instance.CommonResourceText.Done, this.progressIterator.Current.MileStoneStart, true));

                SharedLogger.Instance.WriteInfo(string.Format("Succesfully deleted {0} obsolete files and uploaded {1}. Added {2} registry entries, deleted {3} registry entries.", result.DeletedFiles, result.UploadedFiles, result.UploadedRegistryEntries, result.DeletedRegistryEntries));

                e.Result = string.Format(SDResourceProvider.Instance.PublishResourceText.PublishSuccesText);
                return;
            }

            //nothing changed; nothing uploaded
            this.progressIterator.MoveNext();
            // Both endings advance once after the content upload, so the final report uses the
            // same milestone either way.
            this.OnProgressChanged(this.CreateMainProgressEventArgs(SDResourceProvider.Instance.CommonResourceText.NoChanges, this.progressIterator.Current.MileStoneStart, true));

            SharedLogger.Instance.WriteInfo("No changes");
            e.Result = string.Format(SDResourceProvider.Instance.PublishResourceText.NoChangesNothingUploaded);
        }

        /// <summary>
        /// Only reads the counters; the ref parameter is never assigned.
        /// </summary>
        private static bool UploadResultContainsChanges(ref UploadResult uplaodResult)
        {
            return uplaodResult.UploadedFiles > 0 || uplaodResult.UploadedRegistryEntries > 0 || uplaodResult.DeletedFiles > 0 || uplaodResult.DeletedRegistryEntries > 0;
        }

        /// <summary>
        /// Any exception while fetching the remote list is swallowed and returned as false, which
        /// makes UpdateContentFiles upload every local file instead of diffing.
        /// </summary>
        private bool TryTransferFileListXml(ProfileFolder profileInfo, UpdaterFile filelistXMLfromSource)
        {
            try
            {
                return this.TransferFilelistXml(profileInfo.Connection.UploadConnectionSettings, filelistXMLfromSource);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Result becomes true only after every step completes. If it returns early, the counters
        /// filled so far stay on the result. On success the saved filelist reflects what was
        /// deleted and uploaded in this run.
        /// </summary>
        private UploadResult UpdateContentFiles(ProfileFolder profileInfo, UpdaterFile filelistXMLfromSource)
        {
            var filesUploadedCount = 0;

            var result = new UploadResult { Result = false };

            var hasSourceFile = this.TryTransferFileListXml(profileInfo, filelistXMLfromSource);

            // Computed before the branch because both paths need it;
            // ClientSyncHelper.GenerateFileList is passed as the way to produce the list from the
            // folder.
            var filesFromLocal = GetFileListLocal(profileInfo); // calculate from local folder.

            if (hasSourceFile)
            {
                var filesDeletedCount = 0;
                    
                this.progressIterator.MoveNext();
                this.OnProgressChanged(this.CreateMainProgressEventArgs(string.Format(SDResourceProvider.Instance.PublishResourceText.DeletingObsoleteFilesFromServer, profileInfo.Connection.UploadConnectionSettings.ConnectionDisplayName), false));

                // The filtered online list (flag true) is used for the diff; the unfiltered one is
                // fetched after the upload.
                var oldFilesFromOnline = GetFileListOnline(profileInfo, filelistXMLfromSource);

                var filesToDelete = GetFileListToDelete(filesFromLocal, oldFilesFromOnline);
                // Registry counts are taken from the computed lists before any transfer runs.
                result.DeletedRegistryEntries = filesToDelete.RegistryEntries.Count();

                // For FTP targets, each file to delete gets the connection's SourceBasePath, so
                // the delete addresses the server base path instead of the value taken from the
                // online list.
                if (profileInfo.Connection.UploadConnectionSettings.IsSourceTypeFtp)
                {
                    foreach (UpdaterFile file in filesToDelete.FileList)
                    {
                        file.SourceBasePath = profileInfo.Connection.UploadConnectionSettings.SourceBasePath;
                    }
                }

                var filesToUpload = GetFileListToUpload(filesFromLocal, oldFilesFromOnline);
                result.UploadedRegistryEntries = filesToUpload.RegistryEntries.Count();

                // Deletion runs before uploading; if it is cancelled, the method returns with
                // Result false and nothing is uploaded.
                if (!DeleteFiles(profileInfo.Connection.UploadConnectionSettings, filesToDelete, ref filesDeletedCount))
                {
                    return result;
                }

                result.DeletedFiles = filesDeletedCount;

                // Moves to the milestone that the else branch skips as filelist merging.
                this.progressIterator.MoveNext();
                this.OnProgressChanged(this.CreateMainProgressEventArgs(string.Format(SDResourceProvider.Instance.CommonResourceText.Done), true));

                if (!UploadContentFiles(profileInfo, ref filesUploadedCount, filesToUpload))
                {
                    return result;
                }

                result.UploadedFiles = filesUploadedCount;

                // this is the new extra feature where we check the source folder to find the deleted files
                var unFilteredOFfilesFromOnlineIncludingObsolete = GetUnfiltereOldFilesFromOnline(profileInfo, filelistXMLfromSource);

                // here we filter the old online files with only the obsolete once.
                // and after that, we add the new uploaded files to the object.
                // this way we dont have the problem with old uploaded files to cause an exception later in the process.
                filesFromLocal = FileListWrapper.Extract(unFilteredOFfilesFromOnlineIncludingObsolete, filesToDelete);
                // filesFromLocal now holds the list returned by Extract with the uploaded entries
                // merged in; this list, not the local scan, is what gets saved at the end.
                filesFromLocal.MergeUnique(filesToUpload);
            }
            else
            {
                // this is the great feature with direct upload... no obsolete online files to compare against -> just upload everything.
                this.progressIterator.MoveNext(); // skip deleting obsolete files
                // Skipping these two milestones keeps both branches aligned, so UploadContentFiles
                // lands on the same upload milestone either way.
                this.progressIterator.MoveNext(); // skip filelist merging...

                if (!UploadContentFiles(profileInfo, ref filesUploadedCount, filesFromLocal))
                {
                    return result;
                }

                result.UploadedFiles = filesUploadedCount;
                // Every local registry entry counts as uploaded here, so any registry entry marks
                // the run as changed even if no file was sent.
                result.UploadedRegistryEntries = filesFromLocal.RegistryEntries.Count;
            }

            // Reached only when every delete and upload step returned true; missing values are
            // filled from the default connection settings before the list is written.
            FileListWrapper.UpdateMissingValuesForUpload(filesFromLocal, profileInfo.Connection.DefaultConnectionSettings);
            FileListWrapper.SaveToFile(filesFromLocal, profileInfo.FileListPath); // update the o-filelist
            result.Result = true;

            return result;
        }

        private FileListWrapper GetFileListToUpload(FileListWrapper filesFromLocal, FileListWrapper oldFilesFromOnline)
        {
            return this.profileConfiguration.GetFileListToUpload(filesFromLocal, oldFilesFromOnline);
        }

        private FileListWrapper GetFileListToDelete(FileListWrapper filesFromLocal, FileListWrapper oldFilesFromOnline)
        { 
            return this.profileConfiguration.GetFileListToDelete(filesFromLocal, oldFilesFromOnline);
        }

        private FileListWrapper GetFileListOnline(ProfileFolder profileInfo, UpdaterFile filelistXMLfromSource)
        {
            return this.profileConfiguration.GetFileListOnline(profileInfo, filelistXMLfromSource, true);
        }

        /// <summary>
        /// Same call as GetFileListOnline but with the flag false, which gives the online list
        /// including obsolete entries.
        /// </summary>
        private FileListWrapper GetUnfiltereOldFilesFromOnline(ProfileFolder profileInfo, UpdaterFile filelistXMLfromSource)
        {
            return this.profileConfiguration.GetFileListOnline(profileInfo, filelistXMLfromSource, false);
        }

        private FileListWrapper GetFileListLocal(ProfileFolder profileInfo)
        {
            return this.profileConfiguration.GetFileListLocal(profileInfo, ClientSyncHelper.GenerateFileList);
        }

        /// <summary>
        /// Advances one milestone itself, so callers must not advance for the upload phase.
        /// </summary>
        private bool UploadContentFiles(ProfileFolder profileInfo, ref int uploadedFiles, FileListWrapper filesToUpload)
        {
            this.progressIterator.MoveNext();
            this.OnProgressChanged(this.CreateMainProgressEventArgs(string.Format(SDResourceProvider.Instance.PublishResourceText.UploadingFiles), false));

            // File sources are read relative to the profile's FilesFolder.
            var result = UploadFiles(profileInfo.Connection.UploadConnectionSettings, filesToUpload, profileInfo.FilesFolder, ref uploadedFiles);

            return result;
        }

        /// <summary>
        /// Uploads every top-level file of SettingsFolder to a settings path under SourceURL;
        /// subfolders are ignored, and each file's raw path and name are its bare file name. The
        /// upload count is discarded.
        /// </summary>
        private bool UploadSettings(ProfileFolder profileInfo)
        {
            var settingsDirectoryInfo = new DirectoryInfo(profileInfo.SettingsFolder);
            var fileList = new List<UpdaterFile>();

            // EnumerateFiles throws if SettingsFolder does not exist, which ends the run as an
            // error.
            foreach (FileInfo item in settingsDirectoryInfo.EnumerateFiles("*", SearchOption.TopDirectoryOnly))
            {
                var file = ClientUploadHelper.CreateSettingsUpdaterFile(item.Name, item.Name, SDHelper.PathCombine(profileInfo.Connection.UploadConnectionSettings.SourceURL, "settings"));

                fileList.Add(file);
            }

            // An empty registry list means only settings files are sent.
            var filesToUpload = new FileListWrapper(fileList, new List<RegistryValue>());
            var uploadedFiles = 0;

            return UploadFiles(profileInfo.Connection.UploadConnectionSettings, filesToUpload, profileInfo.SettingsFolder, ref uploadedFiles);
        }

        /// <summary>
        /// Returns false only when cancellation is pending after the transfer. Any transfer error
        /// logs the failed results and throws IOException, so the run ends as an error, not a
        /// cancel.
        /// </summary>
        private bool UploadFiles(ConnectionSettings connectionSettings, FileListWrapper filesToUpload, string sourceFolder, ref int uploadedFiles)
        {
            // The using block disposes the transferer even when the error path throws.
            using (var filetransferer = new FiletransfererFactory().CreateTransferer(connectionSettings, PathType.Local, PathType.Remote, true, Compressor.Default))
            {
                // Tells the transferer to read the files from sourceFolder.
                filetransferer.CustomDestinationDirectory = sourceFolder;
                filetransferer.TransferFileList = filesToUpload.FileList.DeepClone();
                // Progress is forwarded only while this transfer runs; the handler is removed
                // before the results are checked.
                filetransferer.ProgressChanged += this.TransferProgressChanged;
                filetransferer.UploadTransfer();
                filetransferer.ProgressChanged -= this.TransferProgressChanged;

                if (filetransferer.HasErrors)
                {
                    // failed upload at any source.
                    var errors = filetransferer.Results.Where(res => res.Error != null);
                    SharedLogger.Instance.WriteError(errors);
                    SharedLogger.Instance.WriteInfo(filetransferer.ErrorMessages);

                    throw new IOException(string.Format("Upload failed to {0}", connectionSettings.ConnectionDisplayName));
                }

                var uploaded = filetransferer.Results.Where(c => c.Status == TransferStatus.Success);
                // Only results with Success status are counted; any other status is left out of
                // the total.
                uploadedFiles = uploaded.Count();

                SharedLogger.Instance.WriteInfo(string.Format("Upload from source {0} completed. Uploaded files: {1}", connectionSettings.ConnectionDisplayName, uploaded.Count()));

                // stop if cancelled
                if (this.CancellationPending)
                {
                    // Cancellation is checked only after the transfer and the count, so the count
                    // is still returned through the ref parameter.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Same pattern as UploadFiles but runs DeleteTransfer and sets no custom directory. It
        /// throws IOException on any error and returns false only on a pending cancellation.
        /// </summary>
        private bool DeleteFiles(ConnectionSettings connectionSettings, FileListWrapper filesToDelete, ref int deletedFiles)
        {
            using (var filetransferer = new FiletransfererFactory().CreateTransferer(connectionSettings, PathType.Local, PathType.Remote, true, Compressor.Default))
            {
                filetransferer.TransferFileList = filesToDelete.FileList.DeepClone();
                filetransferer.ProgressChanged += this.TransferProgressChanged;
                filetransferer.DeleteTransfer();
                filetransferer.ProgressChanged -= this.TransferProgressChanged;

                if (filetransferer.HasErrors)
                {
                    // failed upload at any source.
                    var errors = filetransferer.Results.Where(res => res.Error != null);
                    SharedLogger.Instance.WriteError(errors);

                    SharedLogger.Instance.WriteInfo(filetransferer.ErrorMessages);

                    throw new IOException(string.Format("Delete failed from {0}", connectionSettings.ConnectionDisplayName));
                }

                var deleted = filetransferer.Results.Where(c => c.Status == TransferStatus.Success);
                deletedFiles = deleted.Count();

                SharedLogger.Instance.WriteInfo(string.Format("Delete from source {0} completed. Deleted files: {1}", connectionSettings.ConnectionDisplayName, deletedFiles));

                // stop if cancelled
                if (this.CancellationPending)
                {
                    return false;
                }
            }
            return true;
        }

        protected override void RunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // Cancelled is checked before Error, so a run that set e.Cancel is reported as
            // cancelled.
            if (e.Cancelled)
            {
                SharedLogger.Instance.WriteInfo("Update cancelled.");
                this.OnUpdateFinished(new UpdateCompletedEventArgs(SDResourceProvider.Instance.CommonResourceText.Cancelled, null, true));
            }
            else if (e.Error != null)
            {
                SharedLogger.Instance.WriteError("Upload failed." + e.Error.Message + " Trace: " + e.Error.StackTrace);
                this.OnUpdateFinished(new UpdateCompletedEventArgs(SDResourceProvider.Instance.CommonResourceText.Error, e.Error));
            }
            else
            {
                // e.Result is one of the two publish texts set by Execute.
                this.OnUpdateFinished(new UpdateCompletedEventArgs(e.Result, null));
            }
        }

        protected override int CalculateCurrentProgressValue(TransferProgressEventArgs e)
        {
            // this method is responsible of making the progress calculation for each item
            // in the progress iterator (percents done), a progress iterator item contains a complet job, can consist of several transfers
            // example: progress from 0 to 39, 40 to 79... etc

            // calculate percents based upon the current job length in percents;
            var MileStoneDuration = this.ProgressIterator.Current.MileStoneDuration;

            // The result is the offset within the current milestone. The decimal cast avoids
            // integer division: with a duration of 40, Maximum 200 and Value 50, it gives
            // 40/200*50 = 10, where int math would give 0. Convert.ToInt32 rounds to the nearest
            // value, with halves going to even. A Maximum of 0 throws DivideByZeroException.
            return Convert.ToInt32((decimal)MileStoneDuration / e.Maximum * e.Value);
        }

        /// <summary>
        /// Uploads never count as scheduled runs.
        /// </summary>
        protected override bool IsScheduledRun { get { return false; } }

        protected override IEnumerator<ProgressMileStoneItem> ProgressIterator
        {
            get
            {
                // Gives the base class the same enumerator that Execute and the helpers advance.
                return this.progressIterator;
            }
        }
    }
}
