/*
 * Downloads, uploads and deletes files and manages remote directories over HTTP through one
 * SocketTools HttpClient kept for the object's lifetime. Transfers go through TransferTemplate,
 * and listings and directory creation go through OperationTemplate. Both loops call Initialize on
 * every attempt, which connects only when disconnected, and both retry up to three times. The
 * client's error event turns error codes into exceptions and always disconnects, so the next
 * attempt reconnects. Confirmed remote directories are cached so that later uploads skip the
 * server checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BRINENOR.Updater.FileTransferObjects;
using BRINENOR.Updater.CommonLibrary.Resources;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using SocketTools;
using BRINENOR.Updater.CommonLibrary.Logging;
using BRINENOR.Updater.CommonLibrary.Encryption;
using System.Threading;
using System.Linq;
using System.Diagnostics;
using BRINENOR.Updater.CommonLibrary.Util;

namespace BRINENOR.Updater.CommonLibrary.FileTransferObjects
{
    public class SocketTransfererHttp : TransfererBase
    {
        /// <summary>
        /// Maximum number of tries for each transfer or operation, shared by both retry loops.
        /// </summary>
        private const byte SocketTransferOperationAttempts = 3;

        private SocketTools.HttpClient fileTransfer = new SocketTools.HttpClient();
        /// <summary>
        /// Partial paths such as "a" and "a/b" known to exist on the server. An entry is added only
        /// after an existence check or a successful create, and entries are never removed.
        /// </summary>
        private List<string> uploadDirectoryCache = new List<string>();

        public SocketTransfererHttp(ConnectionSettings connectionsettings, PathType sourceType, PathType destinationType, bool checksumValidation, Compressor compressor)
            : base(connectionsettings, sourceType, destinationType, checksumValidation, compressor)
        {


            fileTransfer.Initialize("<SOCKETTOOLS_HTTP_LICENSE_KEY>");

            // Handlers are attached once here; OperationTemplate detaches OnSocketError only
            // around its own calls.
            fileTransfer.OnError += OnSocketError;
            fileTransfer.OnTimeout += OnTimeout;
            fileTransfer.OnCommand += OnCommand;
            fileTransfer.OnWrite += OnWriteFile;
        }

        /// <summary>
        /// Returns at once when already connected, so each retry can call it freely. Otherwise it
        /// copies the host, port, credentials, timeout and keep-alive from ConnectionSettings and
        /// then connects.
        /// </summary>
        protected override void Initialize()
        {
            if (fileTransfer.IsConnected)
            {
                return;
            }

            OnProgressChanged(new TransferProgressEventArgs(
                string.Format(SDResourceProvider.Instance.UpdateResourceText.ConnectingToServerWithParam, ConnectionSettings.SourceHostName),
                isUserMessage: true));

            fileTransfer.HostName = ConnectionSettings.Source.Host;
            fileTransfer.RemotePort = ConnectionSettings.SourcePort;
            fileTransfer.UserName = ConnectionSettings.UserName;
            fileTransfer.Password = ConnectionSettings.Password;
            fileTransfer.Timeout = ConnectionSettings.Timeout;
            fileTransfer.KeepAlive = ConnectionSettings.KeepConnectionAlive;
            fileTransfer.Localize = false;

            // Read the proxy server type (if any) and configure the client object
            fileTransfer.ProxyType = (HttpClient.HttpProxyType)ConnectionSettings.Proxy.Type;
            // The configured proxy type's numeric value is cast as it is. Proxy host, port and
            // credentials are set only when a proxy is in use.
            if (fileTransfer.ProxyType != HttpClient.HttpProxyType.None)
            {
                fileTransfer.ProxyHost = ConnectionSettings.Proxy.Server;
                fileTransfer.ProxyPort = ConnectionSettings.Proxy.Port;
                fileTransfer.ProxyUser = ConnectionSettings.Proxy.UserName;
                fileTransfer.ProxyPassword = ConnectionSettings.Proxy.Password;
            }

            // If the UseSSL flag is set, then specify the Secure option when connecting
            if (ConnectionSettings.SourceSecureConnection)
            {
                fileTransfer.Secure = true;
                // Secure connections also set the no-header-cache option, which replaces any
                // options assigned earlier.
                fileTransfer.Options = HttpClient.HttpOptions.OptionNoHeaderCache;
            }
            else
            {
                fileTransfer.Secure = false;
            }

            // Connect to the server
            if (!fileTransfer.Connect())
            {
                // A failed connect becomes an exception carrying the client's last error text,
                // which the retry loops catch.
                throw new InvalidOperationException(fileTransfer.LastErrorString);
            }

            OnProgressChanged(new TransferProgressEventArgs(
                 string.Format(SDResourceProvider.Instance.UpdateResourceText.ConnectedToServerWithParam, ConnectionSettings.SourceHostName),
                 isUserMessage: true));
        }

        /// <summary>
        /// Disconnects and posts a debug-level progress message only when a connection is open,
        /// then always disposes the client.
        /// </summary>
        protected override void OnDispose()
        {
            if (fileTransfer.IsConnected)
            {
                fileTransfer.Disconnect();
                OnProgressChanged(new TransferProgressEventArgs("Disconnected from server " + fileTransfer.HostName, false, TransferProgressLevel.Debug, false));
            }

            fileTransfer.Dispose();
        }

        #region Events
        /// <summary>
        /// Any timeout the client raises becomes a general exception thrown from inside the
        /// client's call.
        /// </summary>
        private void OnTimeout(object sender, EventArgs e)
        {
            throw new Exception("Timeout occured on HTTP");
        }

        private void OnWriteFile(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Logs each server result code and text for tracing.
        /// </summary>
        private void OnCommand(object sender, HttpClient.CommandEventArgs e)
        {
            SharedLogger.Instance.WriteInfo(string.Format("OnCommand: {0} - {1}", e.ResultCode, e.ResultString));

        }
        /// <summary>
        /// Turns each client error into an exception thrown out of the failing client call. The
        /// finally block disconnects whether or not a case matched, which is why the next attempt
        /// has to reconnect.
        /// </summary>
        private void OnSocketError(object sender, SocketTools.HttpClient.ErrorEventArgs e)
        {
            try
            {
                switch (e.Error)
                {
                    case HttpClient.ErrorCode.AccessDenied:
                    case HttpClient.ErrorCode.BadRequest:
                    case HttpClient.ErrorCode.BadResponse:
                    case HttpClient.ErrorCode.ConnectionAborted:
                    case HttpClient.ErrorCode.ConnectionClosed:
                    case HttpClient.ErrorCode.ConnectionPending:
                    case HttpClient.ErrorCode.ConnectionRefused:
                    case HttpClient.ErrorCode.FTPTransferComplete:
                    case HttpClient.ErrorCode.FileActionAborted:
                    case HttpClient.ErrorCode.FileActionCommandInvalid:
                    case HttpClient.ErrorCode.FileActionDelayed:
                    case HttpClient.ErrorCode.FileActionMemory:
                    case HttpClient.ErrorCode.FileActionNotTaken:
                    case HttpClient.ErrorCode.FileActionStorage:
                    case HttpClient.ErrorCode.FileNotFound:
                    case HttpClient.ErrorCode.HostUnknown:
                    case HttpClient.ErrorCode.NoHandles:
                    case HttpClient.ErrorCode.NoRecovery:
                    case HttpClient.ErrorCode.NotIdenticalURL:
                    case HttpClient.ErrorCode.OperationAborted:
                    case HttpClient.ErrorCode.OperationBlocked:
                    case HttpClient.ErrorCode.OperationCanceled:
                    case HttpClient.ErrorCode.OperationFailed:
                    case HttpClient.ErrorCode.PacketWriteFailure:
                    case HttpClient.ErrorCode.ProtocolFailed:
                    case HttpClient.ErrorCode.ServerError:
                    case HttpClient.ErrorCode.ServiceUnavailable:
                    case HttpClient.ErrorCode.Timeout:
                    case HttpClient.ErrorCode.TimeoutExpired:
                    case HttpClient.ErrorCode.TransferAborted:
                    case HttpClient.ErrorCode.TransferFailed:
                        // All of these codes become a generic transfer exception that carries both
                        // the last error text and the server's result string.
                        throw new SDFileTransferException(string.Format("{0} - {1}", fileTransfer.LastErrorString, fileTransfer.ResultString));

                    case HttpClient.ErrorCode.PermissionDenied:
                        // A permission error is treated as unauthorized only when the server's
                        // result text contains "Permission denied"; otherwise it stays generic.
                        if (fileTransfer.ResultString != null && fileTransfer.ResultString.Contains("Permission denied"))
                        {
                            throw new SDFUnAuthorizedException(string.Format("{0} - {1}", fileTransfer.LastErrorString, fileTransfer.ResultString));
                        }
                        else
                        {
                            throw new SDFileTransferException(string.Format("{0} - {1}", fileTransfer.LastErrorString, fileTransfer.ResultString));
                        }

                    case HttpClient.ErrorCode.NetworkDown:
                    case HttpClient.ErrorCode.NetworkUnreachable:
                        throw new SDFileTransferException(string.Format("Network adapter error. Details: {0}", fileTransfer.LastErrorString));

                    // A reset connection gets its own exception type, with no message.
                    case HttpClient.ErrorCode.ConnectionReset:
                        throw new SDConnectionLostException();

                    // Directory-not-found and every code not listed above are reported as a
                    // missing resource.
                    case HttpClient.ErrorCode.DirectoryNotFound:
                    default:
                        throw new SDFileTransferException(string.Format("Resource cannot be found. Details: {0}", fileTransfer.LastErrorString));
                }
            }
            finally
            {
                fileTransfer.Disconnect();
            }
        }
        #endregion Events
        #region Helpers
        /// <summary>
        /// Runs one transfer action with up to three attempts. Each attempt reconnects if needed,
        /// logs the local and server ports and runs the action, and success ends the loop. Every
        /// exception, unauthorized ones included, is logged with its attempt number and retried,
        /// and the third is rethrown. Example: failures on attempts 0 and 1 and success on attempt
        /// 2 return normally after two logged errors.
        /// </summary>
        private void TransferTemplate(string source, string destination, Action<string, string> ExecuteTransfer)
        {
            byte attempt = 0;
            bool keepTrying = true;

            while (attempt < SocketTransferOperationAttempts && keepTrying != false)
            {
                try
                {
                    Initialize();
                    SharedLogger.Instance.WriteInfo(string.Format("Local port: {0}, Server port: {1} ", fileTransfer.LocalPort, fileTransfer.RemotePort));

                    ExecuteTransfer(source, destination);
                    keepTrying = false;
                }
                catch (SDFUnAuthorizedException ex)
                {
                    SharedLogger.Instance.WriteInfo(string.Format("Exception when transfering file. {0} to {1}. Sockettools error: {2}, Attempt : {3}", source == null ? string.Empty : source, destination == null ? string.Empty : destination, fileTransfer == null ? string.Empty : fileTransfer.LastErrorString, attempt));
                    SharedLogger.Instance.WriteError(ex);
                    attempt++;

                    if (attempt >= SocketTransferOperationAttempts)
                    {
                        throw;
                    }
                }
                catch (Exception ex)
                {
                    SharedLogger.Instance.WriteInfo(string.Format("Exception when transfering file. {0} to {1}. Sockettools error: {2}, Attempt : {3}", source == null ? string.Empty : source, destination == null ? string.Empty : destination, fileTransfer == null ? string.Empty : fileTransfer.LastErrorString, attempt));
                    SharedLogger.Instance.WriteError(ex);
                    attempt++;

                    if (attempt >= SocketTransferOperationAttempts)
                    {
                        throw;
                    }
                }
            }
        }
        /// <summary>
        /// Runs a listing or directory call that reports failure through its result flag instead of
        /// throwing. A false result counts as a failed attempt: after attempts 1 and 2 the loop
        /// continues, and the third false result is returned with Result still false. Exceptions
        /// are retried the same way, and the third is rethrown.
        /// </summary>
        private SocketTransferOperationResult<T> OperationTemplate<T>(string relativePath, Func<string, SocketTransferOperationResult<T>> ExecuteOperation)
        {
            byte attempt = 0;
            bool keepTrying = true;

            while (attempt < SocketTransferOperationAttempts && keepTrying != false)
            {
                try
                {
                    Initialize();
                    // While detached, OnSocketError does not throw or disconnect during the call,
                    // so failures show up only in the returned flag.
                    fileTransfer.OnError -= OnSocketError;
                    var result = ExecuteOperation(relativePath);
                    fileTransfer.OnError += OnSocketError;

                    if (!result.Result)
                    {
                        SharedLogger.Instance.WriteInfo(string.Format("Failed to execute operation {0} for path {1}", ExecuteOperation.Method.Name, relativePath));
                        attempt++;
                        if (attempt < SocketTransferOperationAttempts)
                        {
                            continue;
                        }
                    }

                    return result;
                }
                catch (SDFUnAuthorizedException ex)
                {
                    SharedLogger.Instance.WriteInfo(string.Format("Exception when executing sockettools operation. Sockettools error: {0}", fileTransfer == null ? string.Empty : fileTransfer.LastErrorString));
                    SharedLogger.Instance.WriteError(ex);
                    attempt++;

                    if (attempt >= SocketTransferOperationAttempts)
                    {
                        throw;
                    }
                }
                catch (Exception ex)
                {
                    SharedLogger.Instance.WriteInfo(string.Format("Exception when executing sockettools operation. Sockettools error: {0}", fileTransfer == null ? string.Empty : fileTransfer.LastErrorString));
                    SharedLogger.Instance.WriteError(ex);
                    attempt++;

                    if (attempt >= SocketTransferOperationAttempts)
                    {
                        throw;
                    }
                }
            }

            return new SocketTransferOperationResult<T>() { Result = false, ReturnedValue = default(T) };
        }
        #endregion Helpers

        #region Transfers
        protected override void Download(string source, string destination)
        {
            TransferTemplate(source, destination, GetFileFromServer);
        }
        protected override void Upload(string source, string destination)
        {
            TransferTemplate(source, destination, UploadFileToServer);
        }
        /// <summary>
        /// Delete passes null for source; the retry log prints it as empty and DeleteFileFromServer
        /// ignores it.
        /// </summary>
        protected override void Delete(string destination)
        {
            TransferTemplate(null, destination, DeleteFileFromServer);
        }

        /// <summary>
        /// Removes the parent folder of a path only when its listing is empty; for "a/b/c.txt" the
        /// folder checked is "a/b".
        /// </summary>
        protected override void TryDeleteContainingFolder(string filePath)
        {
            string parentFolderPath = GetParentDirectory(filePath);
            if (IsFolderEmpty(parentFolderPath))
            {
                DeleteDirectory(parentFolderPath);
            }
        }
        /// <summary>
        /// Checks existence first, so RemoveDirectory runs only on a folder the server lists.
        /// </summary>
        private void DeleteDirectory(string folderPath)
        {
            if (CheckIfFileOrDirectoryExists(folderPath))
            {
                fileTransfer.RemoveDirectory(folderPath);
            }
        }

        /// <summary>
        /// Treats a null or empty listing string as an empty folder.
        /// </summary>
        private bool IsFolderEmpty(string folderPath)
        {
            string filelist = string.Empty;
            GetFileList(folderPath, ref filelist);

            return string.IsNullOrEmpty(filelist);
        }
        /// <summary>
        /// Turns source into a server path through the base GetRelativeSource. GetFile takes the
        /// local destination first and the remote path second, and a false return becomes an
        /// exception so that TransferTemplate retries.
        /// </summary>
        private void GetFileFromServer(string source, string destination)
        {
            var relativePath = GetRelativeSource(source);
            if (!fileTransfer.GetFile(destination, relativePath))
            {
                SharedLogger.Instance.WriteInfo(string.Format("Fail to transfer {0} to {1}", source, destination));
                throw new Exception(fileTransfer.LastErrorString);
            }
        }
        /// <summary>
        /// PutFile sends the local source to the remote destination; on failure it throws with the
        /// client's last error text, which triggers a retry.
        /// </summary>
        private void UploadFileToServer(string source, string destination)
        {
            if (!fileTransfer.PutFile(source, destination))
            {
                SharedLogger.Instance.WriteInfo(string.Format("Fail to upload {0} to {1}", source, destination));
                throw new Exception(fileTransfer.LastErrorString);
            }
        }
        /// <summary>
        /// Takes an unused source so that it fits the two-string action TransferTemplate expects.
        /// </summary>
        private void DeleteFileFromServer(string source, string destination)
        {
            if (!fileTransfer.DeleteFile(destination))
            {
                SharedLogger.Instance.WriteInfo(string.Format("Fail to delete {0} ", destination));
                throw new Exception(fileTransfer.LastErrorString);
            }
        }

        /// <summary>
        /// Copies the listing into filelist and returns the success flag from the retried
        /// operation.
        /// </summary>
        private bool GetFileList(string parentDirectoryRelativePath, ref string filelist)
        {
            var operationResult = OperationTemplate(parentDirectoryRelativePath, GetFileListWrapper);
            filelist = operationResult.ReturnedValue;
            return operationResult.Result;
        }

        /// <summary>
        /// Adapts the client's ref-parameter listing call to the result object OperationTemplate
        /// works with.
        /// </summary>
        private SocketTransferOperationResult<string> GetFileListWrapper(string parentDirectoryRelativePath)
        {
            string filelist = string.Empty;
            bool operationResult = fileTransfer.GetFileList(parentDirectoryRelativePath, ref filelist);
            return new SocketTransferOperationResult<string>() { Result = operationResult, ReturnedValue = filelist };
        }

        private bool MakeDirectory(string currentDirectoryRelativePath)
        {
            var operationResult = OperationTemplate(currentDirectoryRelativePath, MakeDirectoryWrapper);
            return operationResult.Result;
        }

        /// <summary>
        /// Carries only the success flag; ReturnedValue is always null.
        /// </summary>
        private SocketTransferOperationResult<object> MakeDirectoryWrapper(string currentDirectoryRelativePath)
        {
            bool operationResult = fileTransfer.MakeDirectory(currentDirectoryRelativePath);
            return new SocketTransferOperationResult<object>() { Result = operationResult, ReturnedValue = null };
        }
        /// <summary>
        /// Adds a leading backslash and turns forward slashes into backslashes, so "a/b.txt"
        /// becomes "\a\b.txt".
        /// </summary>
        private static string DestinationFormater(string source)
        {
            return "\\" + source.Replace("/", "\\");
        }
        #endregion Transfers
        protected override void CreateSubDirectoriesOnServer(Uri destinationUri)
        {
            // Uses only the URI's decoded path, dropping the scheme, host and query.
            CreateSubDirectoriesOnServer(destinationUri.LocalPath);
        }

        /// <summary>
        /// Creates each parent directory of a file path on the server, one level at a time. For
        /// "/a/b/file.txt" the segments are a, b and file.txt. "a" and then "a/b" are checked or
        /// created, always joined with forward slashes whatever separator the input used. Empty or
        /// whitespace input does nothing.
        /// </summary>
        protected override void CreateSubDirectoriesOnServer(string localPath)
        {
            if (string.IsNullOrWhiteSpace(localPath))
            {
                return;
            }

            List<string> createdDirs = new List<string>();
            var subDions = localPath.Split(new string[] { "/", "\\" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var subDir in subDions)
            {
                try
                {
                    // The last segment is taken as the file name; any segment equal to it is
                    // skipped, so it is never created as a directory.
                    if (!string.Equals(subDions[subDions.Length - 1], subDir))
                    {
                        createdDirs.Add(subDir);
                        string partialPath = string.Join("/", createdDirs.ToArray());
                        // Cached paths skip the server round trip. When both the existence check
                        // and MakeDirectory fail, the path stays uncached and the loop moves on to
                        // the next level.
                        if (!uploadDirectoryCache.Contains(partialPath))
                        {
                            if (CheckIfFileOrDirectoryExists(partialPath) || MakeDirectory(partialPath))
                            {
                                uploadDirectoryCache.Add(partialPath);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logs and rethrows, so the first failing level stops the remaining levels.
                    SharedLogger.Instance.WriteError(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Lists the parent directory and looks for an entry that matches the path. The listing is
        /// split on CRLF with empty lines dropped, and the matching is done by IsListingMatch. A
        /// failed listing is logged and reported as not existing.
        /// </summary>
        protected override bool CheckIfFileOrDirectoryExists(string currentDirectoryRelativePath)
        {
            var parentPath = SDHelper.GetParentDir(currentDirectoryRelativePath);
            var fileList = string.Empty;
            var getFileListResult = GetFileList(parentPath, ref fileList);
            if (!getFileListResult)
            {
                SharedLogger.Instance.WriteInfo(string.Format("Could not get the filelist from server, parent path:  {0}, error returned: {1}, {2}", parentPath, fileTransfer.LastErrorString, fileTransfer.ResultString));
                return false;
            }
            SharedLogger.Instance.WriteInfo(string.Format("Filelist for parent: {0}, currentdirRelativePath: {1}, filelist returned: {2}", parentPath, currentDirectoryRelativePath, fileList));
            string[] seperator = new String[] { "\r\n" };
            var files = fileList.Split(seperator, StringSplitOptions.RemoveEmptyEntries).ToList();
            var directory = files.FindAll(item => IsListingMatch(item, currentDirectoryRelativePath));
            // The second pass runs only when the first found nothing, and retries with the
            // alternate spelling of ø.
            if (directory.Count == 0)
            {
                // Debug check for ø able to support blueprints which has env. name contain ø
                directory = files.FindAll(item => IsListingMatch(item, currentDirectoryRelativePath.Replace("ø", "Ã¸")));
            }
            return directory.Count > 0;
        }
        /// <summary>
        /// Cuts the path at its last forward slash, so "a/b/c.txt" gives "a/b"; null or empty input
        /// gives an empty string.
        /// </summary>
        private string GetParentDirectory(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return string.Empty;
            }
            return filePath.Remove(filePath.LastIndexOf('/'));
        }

        private string RemovePathItemsAfterCurrent(Uri destinationUri, string currentSegment)
        {
            int index = destinationUri.AbsoluteUri.IndexOf(currentSegment) + currentSegment.Length;
            return destinationUri.AbsoluteUri.Remove(index < destinationUri.AbsoluteUri.Length ? index : destinationUri.AbsoluteUri.Length - 1);
        }
        /// <summary>
        /// Builds the installer command line with passive mode, timeout, URL, port and run flags.
        /// The password and user name are encrypted with the default compressor's engine before
        /// being inserted. When ConnectionSettings is null, a default instance supplies the values.
        /// </summary>
        public override string CustomInstallerSettings(ClientSettings clientSettings)
        {
            ConnectionSettings connectionSettings = this.ConnectionSettings;


            if (connectionSettings == null)
            {
                connectionSettings = new ConnectionSettings();
            }

            return string.Format(@"SDUpdater.msi /qb /l* log.txt SourcePassiveConnection=""{0}"" SourcePassword=""{1}"" SourceTimeout=""{2}"" SourceUrl=""{3}"" SourceUserName=""{4}"" SourcePort=""{5}""  RunOnce=""{6}"" Encrypted=""{7}"" ProcValidation=""{8}"" ConnectionType={9} MultipleConnectionPath="""""
                , connectionSettings.UsePassiveConnection, Compressor.Default.EncryptionEngine.EncryptString(connectionSettings.Password), connectionSettings.Timeout,
                connectionSettings.UriString, Compressor.Default.EncryptionEngine.EncryptString(connectionSettings.UserName), connectionSettings.SourcePort, clientSettings.RunOnce, connectionSettings.Encrypted, clientSettings.ProcessValidationEnabled
                , (int)connectionSettings.ConnectionType);
        }
    }
}
