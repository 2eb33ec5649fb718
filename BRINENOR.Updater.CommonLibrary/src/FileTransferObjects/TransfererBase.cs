/*
 * Holds the per-file download, upload and delete loops shared by every transferer, leaving
 * connection and single-file work to subclasses through the abstract Initialize, Download, Upload
 * and Delete. A caller fills TransferFileList, optionally calls RemoveDuplicates, then runs one of
 * the three loop methods. Each loop resolves a file's source and destination paths from the
 * configured PathType values and reports progress through ProgressChanged. It also adds a
 * TransferResult to Results, from which Errors, HasErrors and ErrorMessages are computed on each
 * read. Checksum validation, package injection, decompression and the custom-folder path rules are
 * decided here before any subclass call.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Text;
using BRINENOR.Updater.CommonLibrary.Encryption;
using BRINENOR.Updater.CommonLibrary.Logging;
using BRINENOR.Updater.CommonLibrary.Util;
using BRINENOR.Updater.FileTransferObjects;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using BRINENOR.Updater.CommonLibrary.Resources;

namespace BRINENOR.Updater.CommonLibrary.FileTransferObjects
{


    public abstract class TransfererBase : ITransferer, IDisposable
    {
        #region Events

        /// <summary>
        /// Updated when a file progress has changed.
        /// </summary>
        public event EventHandler<TransferProgressEventArgs> ProgressChanged;

        #endregion

        #region Constants

        /// <summary>
        /// Used by subclasses as the retry limit for a single file operation.
        /// </summary>
        public const int MaxAttempts = 3;

        #endregion

        #region Fileds
        

        private ConnectionSettings connectionsettings;
        private PathType sourceType;
        private PathType destinationType;
        private bool checksumValidation;
        private Compressor compressor;
        
        #endregion

        #region Properties

        public InstalledFilesListHandler InstalledFilesHandler { get; set; }

        private List<UpdaterFile> transferFileList = new List<UpdaterFile>();
        public List<UpdaterFile> TransferFileList
        {
            get { return transferFileList; }
            set
            {
                // The setter copies into the existing list instead of replacing it, so a reference
                // taken from the getter stays valid; assigning null just empties the list.
                transferFileList.Clear();

                if (value != null)
                {
                    transferFileList.AddRange(value);
                }
            }
        }

        /// <summary>
        /// Gets the file transfer results. The result contains the file name and transfer status indicator (success, failed, or paused).
        /// </summary>
        private IList<TransferResult> transferResults = new List<TransferResult>();
        public IList<TransferResult> Results
        {
            get
            {
                return transferResults;
            }
        }

        /// <summary>
        /// Gets a collection of file names that were not transferred because of error.
        /// </summary>
        public IList<TransferResult> Errors
        {
            get
            {
                // Builds a new list on every read, so it is a snapshot and adding to it does not
                // change Results.
                return transferResults.Where(result => result.Status == TransferStatus.Failed).ToList();
            }
        }

        /// <summary>
        /// Indicates whether any error occured during file transfer.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                // Failed optional files are never added to Results by the loops, so they do not
                // make this true.
                int errorsCount = transferResults.Where(result => result.Status == TransferStatus.Failed).Count();
                return errorsCount > 0;
            }
        }

        /// <summary>
        /// Gets a stringified version of the error messages thrown during the transfer process
        /// </summary>
        public string ErrorMessages
        {
            get
            {
                StringBuilder errors = new StringBuilder();
                var results = transferResults.Where(result => result.Status == TransferStatus.Failed);
                foreach (TransferResult result in results)
                {
                    // Each failed entry gives one line, with the file and error text joined with
                    // no separator between them; a failure recorded without an exception shows
                    // "Missing error.".
                    errors.AppendLine(string.Concat("Resource: " , result.File , "Error: ", result.Error != null ? result.Error.Message : "Missing error."));
                }

                return errors.ToString();
            }
        }

        public string CustomDestinationDirectory { get; set; }
        
        protected bool CompareChecksum { get; set; }
        protected PathType DestinationPathType 
        {
            get { return destinationType; }
        }
        protected ConnectionSettings ConnectionSettings
        {
            get { return connectionsettings; }
        }
        protected PathType SourcePathType
        {
            get { return sourceType; }
        }
        #endregion

        #region Constructors

        protected TransfererBase() { }

        protected TransfererBase(ConnectionSettings connectionsettings, PathType sourceType, PathType destinationType, bool checksumValidation, Compressor compressor)
        {
            this.connectionsettings = connectionsettings;
            this.sourceType = sourceType;
            this.destinationType = destinationType;
            this.checksumValidation = checksumValidation;
            this.compressor = compressor;
        }

        #endregion

        #region FileHandlerInstatiation

        /// <summary>
        /// Connects once, then processes TransferFileList in order until the list ends or
        /// cancellation is requested. A result is recorded only when a transfer actually ran. An
        /// SDFUnAuthorizedException from TransferFile is not caught here and stops the loop.
        /// </summary>
        public void DownloadTransfer()
        {
            Initialize();
            #region DownloadFilesInFileList

            int TotalFiles = transferFileList.Count;
            // The counter starts at 1 so the first progress event reads as file 1 of TotalFiles.
            int currentFileCount = 1;

            TransferResult transferResult = null;
            foreach (UpdaterFile file in transferFileList)
            {
                // Cancellation is checked only between files, so a file already in progress is
                // finished first.
                if (Status.Instance.CancellationPending)
                {
                    SharedLogger.Instance.WriteInfo("Transfer Operation cancelled");
                    break;
                }

                transferResult = null;
                string source = ReturnPathFromFileObjectByPathtype(file, SourcePathType);
                string destination = ReturnPathFromFileObjectByPathtype(file, DestinationPathType);

                string progressText = String.Format(SDResourceProvider.Instance.UpdateResourceText.CheckingFileSourceTargetWithParam, source, destination);
                OnProgressChanged(new TransferProgressEventArgs(progressText, currentFileCount, TotalFiles));
                currentFileCount++;

                // Without checksum validation every file is transferred. With it, only files that
                // fail ValidateFile are transferred; valid ones were already recorded as obsolete
                // by ValidateFile, and transferResult stays null.
                if (!checksumValidation || (checksumValidation && !ValidateFile(file)))
                {
                    // Supported package files going to the source folder are injected into the
                    // existing package instead of being downloaded.
                    if (PackageInjector.SupportedFiles.Contains(file.SourceRawPath) && DestinationPathType == PathType.SourceFolder)
                    {
                        transferResult = InjectFile(source, destination, file.IsArchive);
                    }
                    else
                    {
                        transferResult = TransferFile(source, destination, file.IsArchive);
                    }
                }
                

                // A null result means the file was skipped as already valid, so nothing more is
                // recorded for it.
                if (transferResult != null)
                {
                    //Ignore an error on optional files
                    if (transferResult.Status != TransferStatus.Failed || (transferResult.Status == TransferStatus.Failed && file.Option == UpdateOption.Required))
                    {
                        Results.Add(transferResult);
                    }

                    // Only successful transfers are added to the installed-files handler; obsolete
                    // injection results and failures are not.
                    if (InstalledFilesHandler != null && transferResult.Status == TransferStatus.Succeeded)
                    {
                        InstalledFilesHandler.Add(file);
                    }
                }
            }

            #endregion
        }
        
        /// <summary>
        /// Uploads each listed file in order with the same cancellation and result rules as
        /// DownloadTransfer, but without checksum validation or injection. Exceptions that
        /// UploadFile does not catch propagate out and end the loop.
        /// </summary>
        public void UploadTransfer()
        {
            Initialize();
            #region UploadFilesInFileList

            int TotalFiles = transferFileList.Count;
            int currentFileCount = 1;

            TransferResult transferResult = null;
            foreach (UpdaterFile file in transferFileList)
            {
                if (Status.Instance.CancellationPending)
                {
                    SharedLogger.Instance.WriteInfo("Transfer Operation cancelled");
                    break;
                }

                string source = ReturnPathFromFileObjectByPathtype(file, SourcePathType);
                // The resolved destination must parse as an absolute URI, otherwise the Uri
                // constructor throws and ends the loop; the default empty path from
                // ReturnPathFromFileObjectByPathtype does too.
                Uri destinationUri = new Uri(ReturnPathFromFileObjectByPathtype(file, DestinationPathType));

                // Folder creation is given the whole Uri before the upload, so a subclass can
                // build the remote path first.
                CreateSubDirectoriesOnServer(destinationUri);
                
                string destination = destinationUri.LocalPath;

                string progressText = String.Format(SDResourceProvider.Instance.UpdateResourceText.CheckingFileSourceTargetWithParam, source, destination);
                OnProgressChanged(new TransferProgressEventArgs(progressText, currentFileCount, TotalFiles));

                transferResult = UploadFile(source, destination);
                currentFileCount++;

                // As in DownloadTransfer, failures of optional files are dropped so they never
                // count as errors.
                if (transferResult.Status != TransferStatus.Failed || (transferResult.Status == TransferStatus.Failed && file.Option == UpdateOption.Required))
                {
                    Results.Add(transferResult);
                }
            }
            #endregion
        }

        protected abstract void CreateSubDirectoriesOnServer(string localPath);

        protected abstract void CreateSubDirectoriesOnServer(Uri destinationUri);

        /// <summary>
        /// Deletes each listed file at its destination, checking first whether the subclass reports
        /// the path as present. Paths that are reported missing produce no result.
        /// </summary>
        public void DeleteTransfer()
        {
            Initialize();
            int totalFiles = transferFileList.Count;
            int currentFileCount = 1;

            TransferResult deleteResult = null;
            foreach (var file in transferFileList)
            {
                if (Status.Instance.CancellationPending)
                {
                    SharedLogger.Instance.WriteInfo("Transfer Operation cancelled");
                    break;
                }

                Uri destinationUri = new Uri(ReturnPathFromFileObjectByPathtype(file, DestinationPathType));
                // Only the LocalPath part of the Uri is passed on, so subclasses get a path and
                // not a scheme-qualified address.
                string destination = destinationUri.LocalPath;

                string progressText = String.Format(SDResourceProvider.Instance.UpdateResourceText.CheckingFileSourceTargetWithParam, string.Empty, destination);
                OnProgressChanged(new TransferProgressEventArgs(progressText, currentFileCount, totalFiles));
                currentFileCount++;

                if (CheckIfFileOrDirectoryExists(destination))
                {
                    deleteResult = DeleteFile(destination);

                    if (deleteResult.Status != TransferStatus.Failed || (deleteResult.Status == TransferStatus.Failed && file.Option == UpdateOption.Required))
                    {
                        Results.Add(deleteResult);
                        // The containing-folder cleanup runs whenever a result was recorded,
                        // including a failed delete of a required file.
                        TryDeleteContainingFolder(destination);
                    }
                }

            }
        }

        protected abstract bool CheckIfFileOrDirectoryExists(string currentDirectoryRelativePath);

        /// <summary>
        /// A listing line counts as the folder when it is the path itself or ends with a separator
        /// followed by the path, ignoring a trailing separator.
        /// </summary>
        protected static bool IsListingMatch(string item, string path)
        {
            // Trailing separators are stripped before comparing, and a suffix match must start at
            // a separator. For example, item "dir/sub/" with path "sub" trims to "dir/sub" and
            // matches, while "dir/mysub" does not.
            string trimmed = item.TrimEnd('/', '\\');
            return trimmed == path || trimmed.EndsWith("/" + path) || trimmed.EndsWith("\\" + path);
        }

        #endregion

        #region Abstract and protected methods

        /// <summary>
        /// Opens or refreshes the connection; the loops and TestDownloadSpeed call it before their
        /// first transfer.
        /// </summary>
        protected abstract void Initialize();

        protected string GetRelativeSource(string source)
        {
            // Assumes source begins with SourceHostName and cuts that many characters off the
            // front. For example, a host name of 10 characters followed by "\a\b.txt" gives
            // "/a/b.txt". A source shorter than the host name makes Substring throw.
            return source.Substring(ConnectionSettings.SourceHostName.Length).Replace("\\", "/");
        }

        protected abstract void Download(string source, string destination);

        protected abstract void Upload(string source, string destination);

        protected abstract void Delete(string destination);

        /// <summary>
        /// Process and transfers a single file
        /// </summary>
        /// <param name="source">The file to download</param>
        /// <param name="destination">The destination file</param>
        /// <returns></returns>
        private TransferResult InjectFile(string source, string destination, bool isCompressed)
        {
            string tempFile = destination;
            // Decompression needs both a compressed file and a configured compressor; without a
            // compressor the injector works on destination directly.
            bool decompress = isCompressed && compressor != null;
            try
            {
                //Decompress if necessary
                
                if (decompress)
                {
                    // GetTempFileName creates an empty file, which Decompress then fills; the
                    // finally block removes it.
                    tempFile = Path.GetTempFileName();
                    compressor.Decompress(source, tempFile);
                }

                using (PackageInjector injector = new PackageInjector(source, tempFile))
                {
                    // A false return from Inject is recorded as obsolete rather than failed, so
                    // DownloadTransfer does not add it to the installed-files handler.
                    return injector.Inject() ? TransferResult.CreateSuccesResult(destination) : TransferResult.CreateObsoleteResult(destination);
                }
            }

            catch (Exception exception)
            {
                SharedLogger.Instance.WriteError(exception);
                return TransferResult.CreateFailedResult(destination, exception);
            }
            finally
            {
                // Only the temp file is deleted; when no decompression ran, tempFile is the real
                // destination and must stay.
                if (decompress)
                {
                    File.Delete(tempFile);
                }
            }
        }
        /// <summary>
        /// Transfers a single file. Will use the UpdaterFile object to validate the transfer of the file.
        /// </summary>
        /// <param name="source">The file to download</param>
        /// <param name="destination">The destination file</param>
        /// <returns></returns>
        private TransferResult TransferFile(string source, string destination, bool decompress)
        {
            // Creates the destination folder, downloads through the subclass, decompresses in
            // place if asked, and records success. An authorization failure is rethrown to stop
            // the whole run, while any other exception becomes a failed result.
            OnProgressChanged(new TransferProgressEventArgs(String.Format(SDResourceProvider.Instance.UpdateResourceText.DownloadingFileFromToWithParam, source, destination)));
            TransferResult fileCheckResult = null;

            //Create directory if it doesn't exist
            try
            {
                // A failure to create the folder is returned as a failed result before any
                // download is tried.
                Directory.CreateDirectory(Path.GetDirectoryName(destination));
            }
            catch (Exception exception)
            {
                SharedLogger.Instance.WriteError(exception);
                fileCheckResult = TransferResult.CreateFailedResult(destination, exception);
                return fileCheckResult;
            }

            TransferResult upgradeResult = null;

            //Handle file Transfer
            try
            {

                Download(source, destination);

                if (compressor != null)
                {
                    if (decompress)
                    {
                        // The compressed download is replaced by its decompressed content at the
                        // same path, which is why ValidateFile expects the plain checksum when a
                        // compressor is present.
                        compressor.Decompress(destination, destination);
                    }
                }

                PermissionHelper.AddEveryoneToFile(destination);
                upgradeResult = TransferResult.CreateSuccesResult(destination);

                OnProgressChanged(new TransferProgressEventArgs(String.Format(SDResourceProvider.Instance.UpdateResourceText.FileSuccessfullyDownloadedWithParam, source)));
            }
            catch (SDFUnAuthorizedException exception)
            {
                SharedLogger.Instance.WriteError(exception);
                OnProgressChanged(new TransferProgressEventArgs(String.Format(SDResourceProvider.Instance.UpdateResourceText.FailedToDownloadFileWithParam, source, exception.Message)));
                upgradeResult = TransferResult.CreateFailedResult(destination, exception);
                // Rethrown after logging and reporting, so the failed result built above is never
                // returned.
                throw;
            }
            catch (Exception exception)
            {
                SharedLogger.Instance.WriteError(exception);
                OnProgressChanged(new TransferProgressEventArgs(String.Format(SDResourceProvider.Instance.UpdateResourceText.FailedToDownloadFileWithParam, source, exception.Message)));
                // Any other exception, including one rethrown by a subclass retry loop, is turned
                // into a failed result and the loop moves on.
                upgradeResult = TransferResult.CreateFailedResult(destination, exception);

            }

            return upgradeResult;

        }

        /// <summary>
        /// Returns a success or failed result for one upload. Only SDConnectionLostException and
        /// its subclass SDFileTransferException become a failed result; any other exception reaches
        /// the caller.
        /// </summary>
        protected TransferResult UploadFile(string source, string destination)
        {
            OnProgressChanged(new TransferProgressEventArgs(String.Format(SDResourceProvider.Instance.PublishResourceText.UploadedingFileWithParam, source, destination)));

            TransferResult uploadResult = null;

            try
            {
                Upload(source, destination);
                uploadResult = TransferResult.CreateSuccesResult(destination);
                OnProgressChanged(new TransferProgressEventArgs(String.Format(SDResourceProvider.Instance.PublishResourceText.FileSuccessfullyUploadedWithParam, destination)));
            }
            catch (SDConnectionLostException exception)
            {
                SharedLogger.Instance.WriteError(exception);
                OnProgressChanged(new TransferProgressEventArgs(String.Format(SDResourceProvider.Instance.PublishResourceText.FailedTUploadFileWithParam, destination, exception.Message)));
                uploadResult = TransferResult.CreateFailedResult(destination, exception);
            }

            return uploadResult;
        }

        /// <summary>
        /// Same contract as UploadFile: connection-lost exceptions become a failed result and
        /// anything else propagates out of DeleteTransfer.
        /// </summary>
        protected TransferResult DeleteFile(string destination)
        {
            OnProgressChanged(new TransferProgressEventArgs(String.Format(SDResourceProvider.Instance.PublishResourceText.DeletingFileFromWithParam, destination)));

            TransferResult deleteResult = null;

            try
            {
                Delete(destination);
                deleteResult = TransferResult.CreateSuccesResult(destination);
                OnProgressChanged(new TransferProgressEventArgs(String.Format(SDResourceProvider.Instance.PublishResourceText.FileSuccessfullyDeletedFromWithParam, destination)));
            }
            catch (SDConnectionLostException exception)
            {
                SharedLogger.Instance.WriteError(exception);
                OnProgressChanged(new TransferProgressEventArgs(String.Format(SDResourceProvider.Instance.PublishResourceText.FailedToDeleteFileWithParam, destination, exception.Message)));
                deleteResult = TransferResult.CreateFailedResult(destination, exception);
            }

            return deleteResult;

        }

        /// <summary>
        /// Does nothing by default; a subclass can override it to remove folders left empty after
        /// DeleteTransfer.
        /// </summary>
        protected virtual void TryDeleteContainingFolder(string filePath) { }

        #endregion

        #region IDisposable Members

        protected virtual void OnDispose() { }

        /// <summary>
        /// All cleanup is delegated to OnDispose, which subclasses override to release their
        /// connection.
        /// </summary>
        public void Dispose()
        {
            this.OnDispose();
        }

        #endregion

        public void RemoveDuplicates()
        {
            RemoveDuplicates(TransferFileList);
        }

        /// <summary>
        /// this will remove duplicat files and zip files that already have been extracted
        /// </summary>
        /// <param name="fileList"></param>
        private void RemoveDuplicates(List<UpdaterFile> fileList)
        {
            // Zip entries are cleaned recursively first, so their inner lists are already pruned
            // when ValidateFile checks whether a zip is empty.
            foreach (UpdaterFile fileItem in fileList)
            {
                if (String.Equals(Path.GetExtension(fileItem.FullCacheDestinationPath), ".zip"))
                {
                    RemoveDuplicates(fileItem.FileList);
                }
            }

            // ValidateFile has side effects: each file it removes here is also recorded in Results
            // as obsolete and added to the installed-files handler.
            fileList.RemoveAll(fileItem => ValidateFile(fileItem));

            //Remove duplicates by group based on the full destination path
            List<UpdaterFile> noDupeFileList = fileList.GroupBy(updaterItem => ReturnPathFromFileObjectByPathtype(updaterItem, DestinationPathType)).Select(grp => grp.First()).ToList();
            fileList.Clear();
            fileList.AddRange(noDupeFileList);
        }
        protected bool ValidateFile(UpdaterFile file)
        {
            // A zip counts as valid when it has no remaining inner files, meaning every file it
            // held was already removed as valid.
            if (String.Equals(Path.GetExtension(file.FullCacheDestinationPath), ".zip"))
            {
                return file.FileList == null || file.FileList.Count == 0;

            }
            else
            {
                string destinationFile = ReturnPathFromFileObjectByPathtype(file, DestinationPathType);
                // An archive left compressed on disk (no compressor to unpack it) is checked
                // against its zipped checksum; everything else uses the plain checksum.
                string checkSum = file.IsArchive && compressor == null ? file.ZippedCheckSum : file.CheckSum;
                string cacheDestination = file.FullCacheDestinationPath;

                bool fileIsValid = false;

                if (File.Exists(destinationFile))
                {
                    if (checkSum == HelperFunctions.CheckSum(destinationFile))
                    {
                        fileIsValid = true;
                    }
                    else if (destinationFile != cacheDestination && System.IO.File.Exists(cacheDestination))
                    {
                        FileInfo destinationFileInfo = new FileInfo(destinationFile);
                        FileInfo cacheFileInfo = new FileInfo(cacheDestination);

                        fileIsValid = (cacheFileInfo.Length == destinationFileInfo.Length && cacheFileInfo.LastWriteTime == destinationFileInfo.LastWriteTime);
                    }
                }

                // A valid file is recorded as obsolete here, so callers must not add another
                // result for it.
                if (fileIsValid)
                {
                    if (InstalledFilesHandler != null)
                    {
                        InstalledFilesHandler.Add(file);
                    }
                    
                    Results.Add(TransferResult.CreateObsoleteResult(destinationFile));
                }

                return fileIsValid;
            }
        }

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        protected void OnProgressChanged(TransferProgressEventArgs args)
        {
            //Raise an event to the message handler
            if (ProgressChanged != null)
                ProgressChanged(this, args);
        }

        /// <summary>
        /// Mirrors the Client Transfer setting and produces an string to be used as install parameter
        /// </summary>
        /// <returns></returns>
        public virtual string CustomInstallerSettings(ClientSettings clientSettings)
        {
            // Returns an empty string by default, meaning no installer arguments; AzureTransferer
            // overrides it.
            return string.Empty;
        }

        /// <summary>
        /// Downloads the file to a fresh temp file and returns its size divided by the elapsed time
        /// in kilobytes per second. The temp file is removed after a successful measurement.
        /// </summary>
        public double TestDownloadSpeed(UpdaterFile fileToTransfer)
        {
            string tempFile = Path.GetTempFileName();
            string source = ReturnPathFromFileObjectByPathtype(fileToTransfer, SourcePathType);
            double speed = 0;
            Stopwatch sw = null;

            try
            {
                Initialize();

                sw = Stopwatch.StartNew();
                Download(source, tempFile);
                sw.Stop();

                FileInfo fi = new FileInfo(tempFile);
                // For example, 2,097,152 bytes in 2 seconds gives 2,097,152 / (2 × 1024) = 1024.
                // An elapsed time of zero gives infinity, or NaN for an empty file.
                speed = fi.Length / (sw.Elapsed.TotalSeconds * 1024);

                if (File.Exists(tempFile))
                {
                    File.Delete(tempFile);
                }
            }
            finally
            {
                if (sw != null)
                {
                    sw.Stop();
                }
            }

            return speed;
        }

        /// <summary>
        /// Maps a PathType to one of the file's paths. The two custom-folder types require
        /// CustomDestinationDirectory and throw when it is empty, and any other type yields an
        /// empty string.
        /// </summary>
        protected virtual string ReturnPathFromFileObjectByPathtype(UpdaterFile updaterFile, PathType pathType)
        {
            switch (pathType)
            {
                case PathType.CacheFolder:
                    return updaterFile.FullCacheDestinationPath;
                case PathType.DestinationFolder:
                    return updaterFile.FullDestinationPath;
                case PathType.SourceFolder:
                    return updaterFile.FullSourcePath;
                case PathType.CustomFolderUpload:
                    // If the destination Directory is not authorized or the value of the application configuration file
                    if (string.IsNullOrEmpty(CustomDestinationDirectory))
                    {
                        throw new Exception("Application is set to use the custom path, however no custom path was configured!");
                    }

                    // The full path indicated in the source file
                    return Path.Combine(CustomDestinationDirectory, updaterFile.SourceRawPath);
                case PathType.CustomFolderDownload:
                    // If the destination Directory is not authorized or the value of the application configuration file
                    if (string.IsNullOrEmpty(CustomDestinationDirectory))
                    {
                        throw new Exception("Application is set to use the custom path, however no custom path was configured!");
                    }

                    string relativePath = string.Empty;

                    // If Destination Filename is present override the current file name
                    if (!string.IsNullOrEmpty(updaterFile.DestinationRawPath))
                    {
                        // Keeps the source's folder but uses the destination's file name; for
                        // example, source "bin\a.dll" with destination "x\b.dll" gives
                        // "bin\b.dll".
                        relativePath = SDHelper.PathCombine(Path.GetDirectoryName(updaterFile.SourceRawPath), Path.GetFileName(updaterFile.DestinationRawPath));
                    }
                    else
                    {
                        relativePath = updaterFile.SourceRawPath;
                    }
                        
                    // The result is checked so it cannot resolve outside
                    // CustomDestinationDirectory.
                    return CombineWithinDirectory(CustomDestinationDirectory, relativePath);                  
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Combines the two paths and throws unless the fully resolved result equals the base
        /// directory or lies beneath it, comparing without regard to case. It returns the combined
        /// path and not its normalized form.
        /// </summary>
        private static string CombineWithinDirectory(string baseDirectory, string relativePath)
        {
            string combined = Path.Combine(baseDirectory, relativePath);
            string basePath = Path.GetFullPath(baseDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string fullPath = Path.GetFullPath(combined);

            // The separator appended to the base stops sibling folders with the same prefix from
            // passing. For example, with base "C:\Custom", "sub\x.dll" passes, while "..\x.dll"
            // resolves to "C:\x.dll" and "C:\CustomOther\x.dll" fails the prefix test; both throw.
            if (!string.Equals(fullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), basePath, StringComparison.OrdinalIgnoreCase)
                && !fullPath.StartsWith(basePath + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
            {
                throw new Exception(String.Format("The path {0} is outside the custom destination directory.", relativePath));
            }

            return combined;
        }

    }
}
