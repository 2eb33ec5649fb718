/*
 * Moves files to and from a remote store through a FileTransferer built from the connection's
 * Source setting, and plugs that into the per-file loops of TransfererBase. The base class's
 * DownloadTransfer, UploadTransfer and DeleteTransfer call Download, Upload and Delete here. Each
 * of those runs its action through TransferTemplate, which reconnects with Initialize and retries
 * up to MaxAttempts times. The single-file helpers turn a false result from FileTransferer into an
 * Exception carrying LastError, so failures reach the retry loop and, after the last attempt, the
 * base class's handlers. One FileTransferer serves every call and is released in OnDispose.
 */
using System;
using System.Threading;
using BRINENOR.Updater.CommonLibrary.Encryption;
using BRINENOR.Updater.CommonLibrary.Logging;
using BRINENOR.Updater.CommonLibrary.Util;
using BRINENOR.Updater.FileTransferObjects;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using BRINENOR.Azure.Transferer;
using BRINENOR.Azure.FileTransferer.BlobTransferService;
using BRINENOR.Updater.CommonLibrary.Resources;


namespace BRINENOR.Updater.CommonLibrary.FileTransferObjects
{
    public class AzureTransferer : TransfererBase, ITransferer, IDisposable
    {

        #region Fields

        /// <summary>
        /// Created once in the constructor and reused by Initialize and by every transfer, delete
        /// and dispose call.
        /// </summary>
        private FileTransferer fileTransfer;

        #endregion

        #region Constructors

        public AzureTransferer(ConnectionSettings connectionsettings, PathType sourceType, PathType destinationType, bool checksumValidation, Compressor compressor)
            : base(connectionsettings, sourceType, destinationType, checksumValidation, compressor)
        {
            fileTransfer = new FileTransferer(connectionsettings.Source);
            // The handler converts each reported download error into an exception that carries the
            // error's message.
            fileTransfer.DownLoadError += new FileTransferer.DownloadErroHandler(fileTransfer_DownLoadError);
         }

        #endregion

        public override string CustomInstallerSettings(ClientSettings clientSettings)
        {
            // Falls back to default settings when none were supplied, so the format arguments
            // below can be read without a null check.
            ConnectionSettings connSettings = ConnectionSettings ?? new ConnectionSettings();

            // Password and user name are encrypted with the default compressor's engine before
            // they go into the argument string. The connection type is written as its numeric enum
            // value, and MultipleConnectionPath is always left empty.
            return String.Format("SDUpdater.msi /qb /l* log.txt " +
                             "SourcePassiveConnection=\"{0}\" " +
                             "SourcePassword=\"{1}\" " +
                             "SourceTimeout=\"{2}\" " +
                             "SourceUrl=\"{3}\" " +
                             "SourceUserName=\"{4}\" " +
                             "SourcePort=\"{5}\"  " +
                             "RunOnce=\"{6}\" " +
                             "Encrypted=\"{7}\" " +
                             "ProcValidation=\"{8}\" " +
                             "ConnectionType={9} " +
                             "MultipleConnectionPath=\"\"",
                             connSettings.UsePassiveConnection,
                             Compressor.Default.EncryptionEngine.EncryptString(connSettings.Password),                             
                             connSettings.Timeout,
                             connSettings.UriString,
                             Compressor.Default.EncryptionEngine.EncryptString(connSettings.UserName),
                             connSettings.SourcePort,
                             clientSettings.RunOnce,
                             connSettings.Encrypted,
                             clientSettings.ProcessValidationEnabled,
                             (int)connSettings.ConnectionType);
        }

        #region ProtectedMembers

        /// <summary>
        /// Runs once at the start of each base-class loop and again before every attempt in
        /// TransferTemplate, so each file attempt logs in afresh with the stored user name and
        /// password.
        /// </summary>
        protected override void Initialize()
        {
            OnProgressChanged(new TransferProgressEventArgs(String.Format(SDResourceProvider.Instance.UpdateResourceText.ConnectingToServerWithParam, ConnectionSettings.SourceHostName), true));
            fileTransfer.Initialize(ConnectionSettings.UserName, ConnectionSettings.Password);
            OnProgressChanged(new TransferProgressEventArgs(String.Format(SDResourceProvider.Instance.UpdateResourceText.ConnectedToServerWithParam, ConnectionSettings.SourceHostName), true));
        }

        protected override void OnDispose()
        {
            fileTransfer.Dispose();
        }

        protected override void Download(string source, string destination)
        {
            // Passing the action as a delegate lets download, upload and delete share the same
            // retry and reconnect logic.
            TransferTemplate(source, destination, new Action<string, string>(GetFileFromServer));
        }

        protected override void Upload(string source, string destination)
        {
            TransferTemplate(source, destination, new Action<string, string>(UploadFileToServer));
        }

        protected override void Delete(string destination)
        {
            // Delete has no source, so null fills the first argument; DeleteFileFromServer ignores
            // it.
            TransferTemplate(null, destination, new Action<string, string>(DeleteFileFromServer));
        }

        /// <summary>
        /// Does nothing here, so UploadTransfer goes straight to the upload without preparing
        /// folders.
        /// </summary>
        protected override void CreateSubDirectoriesOnServer(string localPath)
        {
        }

        protected override void CreateSubDirectoriesOnServer(Uri destinationUri)
        {
        }

        protected override bool CheckIfFileOrDirectoryExists(string currentDirectoryRelativePath)
        {
            // Reporting every path as present makes DeleteTransfer attempt a delete for each
            // listed file.
            return true;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Tries Initialize plus the action until one attempt succeeds or MaxAttempts failures have
        /// been counted. Each failure, including a failed reconnect, is logged and counted. For
        /// example, with MaxAttempts at 3, fail, fail, success returns normally, while three
        /// failures rethrow the third exception to the caller.
        /// </summary>
        private void TransferTemplate(string source, string destination, Action<string, string> ExecuteTransfer)
        {
            // A byte counter is enough because MaxAttempts is 3.
            byte attempts = 0;
            bool shouldRetry = true;
            while (attempts < MaxAttempts && shouldRetry != false)
            {
                try
                {
                    Initialize();
                    ExecuteTransfer(source, destination);
                    shouldRetry = false;
                }
                catch (SDFUnAuthorizedException exception)
                {
                    SharedLogger.Instance.WriteError(exception);
                    attempts++;
                    // The authorization case follows the same count-and-rethrow path as any other
                    // exception; it only logs separately.
                    if (attempts >= MaxAttempts)
                    {
                        throw;
                    }
                }
                catch (Exception exception)
                {
                    SharedLogger.Instance.WriteError(exception);
                    attempts++;
                    if (attempts >= MaxAttempts)
                    {
                        throw;
                    }

                }
            }
        }
        private void GetFileFromServer(string source, string destination)
        {
            // GetFile takes the local destination first and then a host-relative path with forward
            // slashes.
            string relativeSource = GetRelativeSource(source);

            // A false return becomes an exception, so TransferTemplate retries it. After the last
            // attempt, TransferFile in the base class records it as a failed result.
            if (!fileTransfer.GetFile(destination, relativeSource))
            {
                SharedLogger.Instance.WriteInfo(String.Format("Fail to transfer {0} to {1}", source, destination));
                throw new Exception(fileTransfer.LastError());
            }
        }

        private void UploadFileToServer(string source, string destination)
        {
            // Source and destination are passed as given; in UploadTransfer the destination is
            // already the LocalPath of the destination Uri.
            if(!fileTransfer.PutFile(source, destination))
            {
                SharedLogger.Instance.WriteInfo(String.Format("Fail to upload {0} to {1}", source, destination));
                throw new Exception(fileTransfer.LastError());
            }
        }

        private void DeleteFileFromServer(string source, string destination)
        {
            BlobResult deleteResult;

            // The BlobResult is logged only when the delete reports success; a failure throws with
            // LastError, so the retry loop can run again.
            if (!fileTransfer.DeleteFile(destination, out deleteResult))
            {
                SharedLogger.Instance.WriteInfo(String.Format("Fail to delete {0} ", destination));
                throw new Exception(fileTransfer.LastError());
            }

            SharedLogger.Instance.WriteInfo(String.Format("Delete result for {0} is :{1} ", destination, deleteResult.ToString()));
        }

        #endregion

        #region Events

        private void fileTransfer_DownLoadError(object sender, DownloadErrorEventArgs args)
        {
            // The exception is raised from inside the event handler rather than being stored for
            // later.
            throw new Exception(args.Message);
        }

        #endregion

    }
  
}
