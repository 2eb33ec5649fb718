/*
 * Moves files to and from an FTP server through one SocketTools FtpClient, and creates, lists and
 * removes remote directories with it. Download, Upload and Delete run their work through
 * TransferTemplate, which connects on demand and tries up to three times. Directory listing and
 * creation run through OperationTemplate, which also retries a call that returns false.
 * OnSocketError turns client error codes into SD exceptions and drops the connection, so the next
 * attempt's Initialize opens a new one. Upload paths reuse uploadDirectoryCache so each parent
 * directory is checked or made once per instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SocketTools;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using BRINENOR.Updater.CommonLibrary.Util;
using BRINENOR.Updater.CommonLibrary.Logging;
using BRINENOR.Updater.CommonLibrary.Resources;
using BRINENOR.Updater.CommonLibrary.Encryption;
using BRINENOR.Updater.FileTransferObjects;


namespace BRINENOR.Updater.CommonLibrary.FileTransferObjects
{
    /// <summary>
    /// FTP/FTPS transferer for the base class's Download, Upload, Delete and directory hooks, built
    /// on one FtpClient kept for the object's lifetime.
    /// </summary>
    public class SocketTransfererFtp : TransfererBase, ITransferer, IDisposable
    {
        /// <summary>
        /// The one client shared by every operation; its connection state decides whether
        /// Initialize reconnects, and OnDispose disconnects and disposes it.
        /// </summary>
        private FtpClient fileTransfer = new FtpClient();

        //Only used in ftps for upload of multiple files to test if parent dir exists
        private List<string> uploadDirectoryCache = new List<string>();

        /// <summary>
        /// Subscribes the error, timeout, command and put-file handlers once, so they stay attached
        /// across reconnects of the same client.
        /// </summary>
        public SocketTransfererFtp(ConnectionSettings connectionsettings, PathType sourceType, PathType destinationType, Boolean checksumValidation, Compressor compressor)
            : base(connectionsettings, sourceType, destinationType, checksumValidation, compressor)
        {
            fileTransfer.Initialize("YOUR_SOCKETTOOLS_RUNTIME_LICENSE_KEY");
            fileTransfer.OnError += new FtpClient.OnErrorEventHandler(OnSocketError);
            fileTransfer.OnTimeout += new EventHandler(OnTimeout);
            fileTransfer.OnCommand += new FtpClient.OnCommandEventHandler(OnCommand);
            fileTransfer.OnPutFile += new FtpClient.OnPutFileEventHandler(OnPutFile);
        }

        /// <summary>
        /// Connects only when the client is not already connected, so the retry templates can call
        /// it before every attempt and pay the connect cost only after a drop.
        /// </summary>
        protected override void Initialize()
        {
            if (fileTransfer.IsConnected)
                return;

            OnProgressChanged(new TransferProgressEventArgs(string.Format(Resources.SDResourceProvider.Instance.UpdateResourceText.ConnectingToServerWithParam, ConnectionSettings.SourceHostName),
                          true, TransferProgressLevel.Performance));

            // The client keeps its own port unless the profile names a non-default one.
            if (!ConnectionSettings.Source.IsDefaultPort)
                fileTransfer.RemotePort = ConnectionSettings.SourcePort;

            fileTransfer.HostName = ConnectionSettings.Source.Host;
            fileTransfer.UserName = ConnectionSettings.UserName;
            fileTransfer.Password = ConnectionSettings.Password;
            fileTransfer.Passive = ConnectionSettings.UsePassiveConnection;
            fileTransfer.Timeout = ConnectionSettings.Timeout;
            fileTransfer.KeepAlive = ConnectionSettings.KeepConnectionAlive;
            fileTransfer.Localize = false;
            
            //Proxy server settings
            fileTransfer.ProxyType = (FtpClient.FtpProxyType)ConnectionSettings.Proxy.Type;
            // Proxy host and credentials are copied only for a non-default proxy type; the type
            // value is a direct cast from the profile's proxy enum.
            if (fileTransfer.ProxyType != FtpClient.FtpProxyType.FTP_PROXY_DEFAULT)
            {
                fileTransfer.ProxyHost = ConnectionSettings.Proxy.Server;
                fileTransfer.ProxyPort = ConnectionSettings.Proxy.Port;
                fileTransfer.ProxyUser = ConnectionSettings.Proxy.UserName;
                fileTransfer.ProxyPassword = ConnectionSettings.Proxy.Password;
            }

            // Secure mirrors the profile flag in both directions, so reusing the client with other
            // settings cannot keep an earlier TLS choice.
            if (ConnectionSettings.SourceSecureConnection)
            {
                fileTransfer.Secure = true;
            }
            else
            {
                fileTransfer.Secure = false;
            }

            fileTransfer.Passive = ConnectionSettings.UsePassiveConnection;

            //to retrieve binary files. Transfers data as-is with no translation.
            fileTransfer.FileType = FtpClient.FtpFileType.FILE_TYPE_BINARY;

            // A failed connect becomes an InvalidOperationException carrying the client's last
            // error text, which the retry templates count as one failed attempt.
            if (!fileTransfer.Connect())
                throw new InvalidOperationException(fileTransfer.LastErrorString);
            
            OnProgressChanged(new TransferProgressEventArgs(string.Format(Resources.SDResourceProvider.Instance.UpdateResourceText.ConnectedToServerWithParam, ConnectionSettings.SourceHostName),
                          true, TransferProgressLevel.Performance));
        }

        /// <summary>
        /// Disconnects and reports only when a connection is open, then always disposes the client,
        /// so the object cannot be reconnected afterwards.
        /// </summary>
        protected override void OnDispose()
        {
            if (fileTransfer.IsConnected)
            {
                fileTransfer.Disconnect();
                OnProgressChanged(new TransferProgressEventArgs("Disconnected from server " + fileTransfer.HostName,
                                                                false, TransferProgressLevel.None));
            }
            fileTransfer.Dispose();
        }

        #region Events

        /// <summary>
        /// Any timeout raised by the client is turned into an exception thrown from inside the
        /// client's event.
        /// </summary>
        private void OnTimeout(object sender, EventArgs e)
        {
            throw new Exception("Timeout occured on ftp");
        }

        /// <summary>
        /// Logs each completed put with local and remote names and the client's current URL, or an
        /// empty URL if the field is null.
        /// </summary>
        private void OnPutFile(object sender, FtpClient.PutFileEventArgs e)
        {
            SharedLogger.Instance.WriteInfo(string.Format("File put on server local {0} - remote {1}, remote file URL: {2}", 
                e.LocalFile, e.RemoteFile,
                this.fileTransfer == null ? string.Empty : this.fileTransfer.URL));
        }

        /// <summary>
        /// Logs every server reply code and text, which gives a trace of the FTP exchange for each
        /// transfer.
        /// </summary>
        private void OnCommand(object sender, FtpClient.CommandEventArgs e)
        {
            SharedLogger.Instance.WriteInfo(string.Format("OnCommand: {0} - {1}", e.ResultCode, e.ResultString));
        }
        //here is where the command errors are thrown

        private void OnSocketError(object sender, FtpClient.ErrorEventArgs e)
        {
            // Every branch of the switch throws, so the finally block always disconnects before
            // the exception leaves the handler.
            try
            {
                // Maps the client's error code to an exception type; only a permission error whose
                // server reply mentions "Permission denied" yields SDFUnAuthorizedException.
                switch (e.Error)
                {
                    /// <summary>
                    /// (10013) Permission Denied.
                    /// </summary>
                    case FtpClient.ErrorCode.WSAEACCES:
                        //the user exists,peform crypto request, but we're unauthorized
                        if (fileTransfer.ResultString != null && fileTransfer.ResultString.Contains("Permission denied"))
                            throw new FileTransferObjects.SDFUnAuthorizedException(string.Format("{0} - {1}", fileTransfer.LastErrorString, fileTransfer.ResultString));

                        else
                            //The file Exists but there is no authorization to retrieve
                            throw new FileTransferObjects.SDFileTransferException(string.Format("{0} - {1}", fileTransfer.LastErrorString, fileTransfer.ResultString));
                   
                    // Local network and socket-stack failures share one message that carries only
                    // the client's last error text.
                    case FtpClient.ErrorCode.WSAENETUNREACH:
                    /// <summary>
                    /// (10050) Network adapter is down.
                    /// </summary>
                    case FtpClient.ErrorCode.WSAENETDOWN:
                    case FtpClient.ErrorCode.WSASYSNOTREADY:
                    /// <summary>
                    /// (10093) WinSock not loaded.
                    /// </summary>
                    case FtpClient.ErrorCode.WSANOTINITIALISED:
                    case FtpClient.ErrorCode.ST_ERROR_NOT_CONNECTED:
                        throw new FileTransferObjects.SDFileTransferException(string.Format("Network adapter error. Details: {0}", fileTransfer.LastErrorString));

                    // A connection reset is the only code mapped to SDConnectionLostException,
                    // with no message.
                    case FtpClient.ErrorCode.WSAECONNRESET:
                        throw new FileTransferObjects.SDConnectionLostException();

                    // Address, connection and server-response failures report both the client
                    // error text and the last server reply.
                    case FtpClient.ErrorCode.WSAEDESTADDRREQ:
                    case FtpClient.ErrorCode.WSAEPROTOTYPE:
                    case FtpClient.ErrorCode.WSAEADDRNOTAVAIL:
                    case FtpClient.ErrorCode.WSAECONNABORTED:
                    case FtpClient.ErrorCode.WSAENOTCONN:
                    case FtpClient.ErrorCode.WSAESHUTDOWN:
                    case FtpClient.ErrorCode.WSAECONNREFUSED:
                    case FtpClient.ErrorCode.WSAEHOSTDOWN:
                    case FtpClient.ErrorCode.WSAEHOSTUNREACH:
                    case FtpClient.ErrorCode.WSAHOST_NOT_FOUND:
                    case FtpClient.ErrorCode.WSATRY_AGAIN:
                    case FtpClient.ErrorCode.WSANO_RECOVERY:
                    case FtpClient.ErrorCode.WSANO_DATA:
                    case FtpClient.ErrorCode.ST_ERROR_INVALID_ADDRESS:
                    case FtpClient.ErrorCode.ST_ERROR_CONNECTION_FAILED:
                    case FtpClient.ErrorCode.ST_ERROR_INVALID_HOSTNAME:
                    case FtpClient.ErrorCode.ST_ERROR_HOST_UNREACHABLE:
                    case FtpClient.ErrorCode.ST_ERROR_CONNECTION_CLOSED:
                    case FtpClient.ErrorCode.ST_ERROR_CONNECTION_REFUSED:
                    case FtpClient.ErrorCode.ST_ERROR_OPERATION_CANCELED:
                    case FtpClient.ErrorCode.ST_ERROR_DATA_CONNECTION_RESET:
                    case FtpClient.ErrorCode.ST_ERROR_DATA_CONNECTION_REFUSED:
                    case FtpClient.ErrorCode.ST_ERROR_OPERATION_WOULD_BLOCK:
                    case FtpClient.ErrorCode.ST_ERROR_SERVER_NOT_RESPONDING:
                    case FtpClient.ErrorCode.ST_ERROR_SERVER_CONNECTION_LOST:
                        throw new FileTransferObjects.SDFileTransferException(string.Format("{0} - {1}", fileTransfer.LastErrorString, fileTransfer.ResultString));

                    // Any code not listed, such as a missing remote file, is reported as a
                    // resource that cannot be found.
                    default:
                        throw new FileTransferObjects.SDFileTransferException(string.Format("Resource cannot be found. Details: {0}", fileTransfer.LastErrorString));
                }
            }
            finally
            { //if any connection errors, throw exceptions and disconnect.
                    // Dropping the connection here makes the next Initialize call connect afresh
                    // instead of reusing a broken session.
                    fileTransfer.Disconnect();
            }
        }
        #endregion

        #region utility methods

        /// <summary>
        /// Runs a transfer action up to three times, reconnecting before each try; the first
        /// success stops the loop and the third failure rethrows the last exception.
        /// </summary>
        private void TransferTemplate(string source, string destination, Action<string, string> ExecuteTransfer)
        {
            // Counts failed attempts: after failures 1 and 2 the loop goes on, and after failure 3
            // the counter hits 3 and the exception is rethrown.
            byte tryCounter = 0;
            bool tryTransfer = true;

            while (tryCounter < 3 && tryTransfer != false)
            {
                try
                {
                    // Reconnects only if the previous attempt's error handler disconnected;
                    // otherwise it returns at once.
                    Initialize();
                    SharedLogger.Instance.WriteInfo(string.Format("Local port: {0}, Server port: {1} ", this.fileTransfer.LocalPort, this.fileTransfer.RemotePort));
                    // The action throws on failure, so reaching the next line means the transfer
                    // succeeded.
                    ExecuteTransfer(source, destination);
                    tryTransfer = false;
                }
                catch (FileTransferObjects.SDFUnAuthorizedException e)
                {
                    SharedLogger.Instance.WriteInfo(string.Format("Exception when transfering file. {0} to {1}. Sockettools error: {2}, Attempt : {3}",
                        source ?? string.Empty, destination ?? string.Empty,
                        this.fileTransfer != null ? this.fileTransfer.LastErrorString : string.Empty, tryCounter));

                    SharedLogger.Instance.WriteError(e);
                    tryCounter++;
                    // Both catch blocks behave alike, so an authorization error gets the same
                    // three attempts as any other failure.
                    if (tryCounter >= 3) { throw; }
                }
                catch (Exception e)
                {
                   
                    SharedLogger.Instance.WriteInfo(string.Format("Exception when transfering file. {0} to {1}. Sockettools error: {2}, Attempt : {3}", 
                        source ?? string.Empty, destination ?? string.Empty,
                        this.fileTransfer != null ? this.fileTransfer.LastErrorString : string.Empty, tryCounter));
                    
                    SharedLogger.Instance.WriteError(e);
                    tryCounter++;
                    if (tryCounter >= 3) { throw; }
                }
            }
        }

        /// <summary>
        /// Runs a list or make-directory call up to three times; unlike TransferTemplate it also
        /// retries when the call returns Result false, and returns the last result instead of
        /// throwing once attempts run out.
        /// </summary>
        private SocketTransferOperationResult<T> OperationTemplate<T>(String relativePath, Func<string, SocketTransferOperationResult<T>> ExecuteOperation)
        {
            byte tryCounter = 0;
            bool tryTransfer = true;

            while (tryCounter < 3 && tryTransfer != false)
            {
                try
                {
                    Initialize();
                    //remove error when directory list retrieves no file list(file does not exist, so we catch it here,check return condition result later)
                    fileTransfer.OnError -= OnSocketError;

                    // Runs with the error handler detached, so a failed listing reports false
                    // instead of throwing and disconnecting.
                    SocketTransferOperationResult<T> result = ExecuteOperation(relativePath);

                    // Reattaches the handler so that later transfers again raise exceptions.
                    fileTransfer.OnError += OnSocketError;

                    // A false result counts as a failed attempt: on attempts 1 and 2 the loop
                    // retries, and on attempt 3 the false result is returned to the caller.
                    if (result.Result == false)
                    {
                        SharedLogger.Instance.WriteInfo(string.Format("Failed to execute operation {0} for path {1}", ExecuteOperation.Method.Name, relativePath));
                        tryCounter++;

                        if (tryCounter < 3)
                            continue;
                    }

                    // Reached for a success, or for the third false result, so callers must check
                    // Result.
                    return result;
                }
                catch (FileTransferObjects.SDFUnAuthorizedException e)
                {
                    SharedLogger.Instance.WriteInfo(string.Format("Exception when executing sockettools operation. Sockettools error: {0}",
                                this.fileTransfer != null ? this.fileTransfer.LastErrorString : string.Empty));
                    
                    SharedLogger.Instance.WriteError(e);
                    tryCounter++;
                    if (tryCounter >= 3) { throw; }
                    else continue;
                }
                catch (Exception e)
                {
                    SharedLogger.Instance.WriteInfo(string.Format("Exception when executing sockettools operation. Sockettools error: {0}",
                                this.fileTransfer != null ? this.fileTransfer.LastErrorString : string.Empty));
                    
                    SharedLogger.Instance.WriteError(e);
                    tryCounter++;
                    if (tryCounter >= 3) { throw; }
                    else continue;
                }
            }
            // Returned only if the loop exits without a return or a throw.
            return new SocketTransferOperationResult<T>() { Result = false, ReturnedValue = default(T) };
        }

        #endregion

        #region Transfers

        /// <summary>
        /// Download passes the destination as the local path and the source as the remote file,
        /// which GetFileFromServer maps to a relative path.
        /// </summary>
        protected override void Download(string source, string destination)
        {
            TransferTemplate(source, destination, GetFileFromServer);
        }

        protected override void Upload(string source, string destination)
        {
            TransferTemplate(source, destination, UploadFileToServer);
        }

        /// <summary>
        /// Delete has no source, so null is passed and the log lines print it as an empty string.
        /// </summary>
        protected override void Delete(string destination)
        {
            TransferTemplate(null, destination, DeleteFileFromServer);
        }

        #endregion 

        #region Delete multiple operations

        /// <summary>
        /// Removes the directory that holds filePath when its listing is empty, for example
        /// "a/b/f.txt" checks and removes "a/b".
        /// </summary>
        protected override void TryDeleteContainingFolder(string filePath)
        {
            string directoryPath = GetParentDirectory(filePath);

            // An empty listing string counts as empty, and that includes the case where listing
            // failed after three attempts and returned an empty or default value.
            if (IsFolderEmpty(directoryPath))
                DeleteDirectory(directoryPath);
        }

        /// <summary>
        /// Removes the directory only after finding it in its parent's listing; the result of
        /// RemoveDirectory is not checked.
        /// </summary>
        private void DeleteDirectory(string folderPath)
        {
            if (CheckIfFileOrDirectoryExists(folderPath))
            {
                fileTransfer.RemoveDirectory(folderPath);
            }
        }

        /// <summary>
        /// Lists the folder through the retrying template and treats a null or empty listing as an
        /// empty folder.
        /// </summary>
        private bool IsFolderEmpty(string folderPath)
        {
            string filelist = string.Empty;
            GetFileList(folderPath, ref filelist);
            return string.IsNullOrEmpty(filelist);
        }

        #endregion

        #region Transfers with operation template
        /// <summary>
        /// Maps the source to a server-relative path and gets it into the local destination; a
        /// false return becomes an exception, so TransferTemplate retries it.
        /// </summary>
        private void GetFileFromServer(string source,string destination)
        {
            string remotePath = GetRelativeSource(source);
            if (!fileTransfer.GetFile(destination, remotePath))
            {
                SharedLogger.Instance.WriteInfo(string.Format("Fail to transfer {0} to {1}",source, destination));
                throw new Exception(this.fileTransfer.LastErrorString);
            }
        }

        /// <summary>
        /// Puts a file to the specified directory on the server
        /// </summary>
        private void UploadFileToServer(string source, string destination)
        {
            // PutFile takes the local path first and the remote path second; a false return is
            // turned into an exception so the caller's retry loop sees it.
            if (!fileTransfer.PutFile(source, destination))
            {
                SharedLogger.Instance.WriteInfo(string.Format("Fail to upload {0} to {1}",source, destination));
                throw new Exception(this.fileTransfer.LastErrorString);
            }
        }

        /// <summary>
        /// Only the destination is used; the source parameter exists so the method matches the
        /// TransferTemplate action signature.
        /// </summary>
        private void DeleteFileFromServer(string source, string destination)
        {
            if (!fileTransfer.DeleteFile(destination))
            {
                SharedLogger.Instance.WriteInfo(string.Format("Fail to delete {0} ", destination));
                throw new Exception(this.fileTransfer.LastErrorString);
            }
        }

        /// <summary>
        /// Get a directory list of file select results into the specified string.
        /// </summary>
        private bool GetFileList(string parentDirectoryRelativePath, ref string filelist)
        {
            // ReturnedValue may be empty even when Result is true, for example for an empty
            // directory.
            SocketTransferOperationResult<string> result = OperationTemplate(parentDirectoryRelativePath, GetFileListWrapper);
            filelist = result.ReturnedValue;
            return result.Result;
        }

        /// <summary>
        /// Adapts the client's listing call to the one-argument shape OperationTemplate needs,
        /// passing true to follow symbolic links.
        /// </summary>
        private SocketTransferOperationResult<string> GetFileListWrapper(string parentDirectoryRelativePath)
        {
            string filelist = string.Empty;

            // Retrieve the file list and request to follow symbolic links
            bool operationResult = fileTransfer.GetFileList(parentDirectoryRelativePath, ref filelist, true);
            
            return new SocketTransferOperationResult<string>() { Result = operationResult, ReturnedValue = filelist };
        }

        /// <summary>
        /// Make directory wrapper
        /// </summary>
        private bool MakeDirectory(string currentDirectoryRelativePath)
        {
            // Creates one directory level; callers create parents first, as
            // CreateSubDirectoriesOnServer does.
            SocketTransferOperationResult<Object> result = OperationTemplate(currentDirectoryRelativePath, MakeDirectoryWrapper);
            return result.Result;
        }

        /// <summary>
        /// Carries no value, so ReturnedValue is always null and only Result matters.
        /// </summary>
        private SocketTransferOperationResult<Object> MakeDirectoryWrapper(string currentDirectoryRelativePath)
        {
            bool operationResult = fileTransfer.MakeDirectory(currentDirectoryRelativePath);
            return new SocketTransferOperationResult<Object>() { Result = operationResult, ReturnedValue = null };
        }

        #endregion

        /// <summary>
        /// replace / with \
        /// </summary>
        private static String DestinationFormater(String source)
        {
            // Prefixes a backslash and turns every slash into a backslash, for example "a/b.txt"
            // becomes "\a\b.txt"; a null source throws.
            return "\\" + source.Replace("/", "\\");
        }

        #region Make server directories for upload

        /// <summary>
        /// Uses the URI's LocalPath, so the host and scheme do not become directory names.
        /// </summary>
        protected override void CreateSubDirectoriesOnServer(Uri destinationUri)
        {
            CreateSubDirectoriesOnServer(destinationUri.LocalPath);
        }

        /// <summary>
        /// Walks the path from its root and makes sure each parent directory exists, checking the
        /// cache before the server.
        /// </summary>
        protected override void CreateSubDirectoriesOnServer(string localPath)
        {
            if (string.IsNullOrWhiteSpace(localPath))
                return;

            List<string> temporaryDirList = new List<string>();
            // Splits on both separators and drops empty parts, for example "/a/b/f.txt" gives "a",
            // "b", "f.txt", which leads to checks for "a" and then "a/b".
            string[] directoriesNames = localPath.Split(new string[] { "/", "\\" }, StringSplitOptions.RemoveEmptyEntries);
            //go through all directories in path, except the last one (the name of the file)
            //Create them if they do not exist
            foreach (string directory in directoriesNames)
            {
                try
                {
                    // Skips entries equal to the last element by name, which is how the file name
                    // is kept out of the directories made.
                    if (!String.Equals(directoriesNames[directoriesNames.Length - 1], directory))
                    {
                        //no need to test separator, we get the uri.localpath
                        temporaryDirList.Add(directory);
                        // Joins the parts seen so far with "/", so each pass checks the full
                        // parent path, not just the newest part.
                        string currentParent = string.Join("/", temporaryDirList.ToArray());
                        //check if already tested, do not test every folder

                        if (!uploadDirectoryCache.Contains(currentParent))
                        {
                            //check if dirpath exists, make dir if not
                            if (CheckIfFileOrDirectoryExists(currentParent) || MakeDirectory(currentParent))
                            {
                                //add to cache to save time (otherwise need to tesst every dir every time we upload a file
                                uploadDirectoryCache.Add(currentParent);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Logs and rethrows, so one directory that cannot be checked stops the whole
                    // upload before the file is sent.
                    BRINENOR.Updater.CommonLibrary.Logging.SharedLogger.Instance.WriteError(e);
                    throw;
                }
            }
        }
        #endregion

        /// <summary>
        /// Finds out whether a path exists by listing its parent and looking for the path among the
        /// listing lines, since no direct existence query is used here.
        /// </summary>
        protected override bool CheckIfFileOrDirectoryExists(String currentDirectoryRelativePath)
        {
            //SocketTools has error retrieving file list for hidden dirs without permissions
            //uninstall on xp (c:/windows/system32/configmsia/c_1006.cab)

            //get parent directory and filelist in return
            string parentDirPath = SDHelper.GetParentDir(currentDirectoryRelativePath);
            string filelist = string.Empty;
            // A listing that still fails after the template's retries is reported as not existing,
            // not as an error.
            if (!GetFileList(parentDirPath, ref filelist))
            {
                SharedLogger.Instance.WriteInfo(string.Format("Could not get the filelist from server, parent path:  {0}, error returned: {1}, {2}",
                    parentDirPath, fileTransfer.LastErrorString, fileTransfer.ResultString));
                return false;
            }

            SharedLogger.Instance.WriteInfo(string.Format("Filelist for parent: {0}, currentdirRelativePath: {1}, filelist returned: {2}",
                    parentDirPath, currentDirectoryRelativePath, filelist));

            //get directories split by newline and return true if path is there
            String[] resultSplits = new String[] { "\r\n" };
            // The listing is split on CRLF, so each entry must be on its own CRLF-ended line for a
            // match.
            String[] strList = filelist.Split(resultSplits, StringSplitOptions.RemoveEmptyEntries);
            List<string> dirList = new List<string>(strList);

            // A listing line counts as a hit when it is the path itself or ends with a separator
            // followed by the path, ignoring a trailing separator.
            List<string> filteredDirList = dirList.FindAll(item => IsListingMatch(item, currentDirectoryRelativePath));

            // When no line matches, the search runs again with "ø" written as "Ã¸", the form it
            // takes when its UTF-8 bytes are read as single-byte characters, so listings in that
            // encoding still match.
            if (filteredDirList.Count == 0)
            {
                filteredDirList = dirList.FindAll(item => IsListingMatch(item, currentDirectoryRelativePath.Replace("ø", "Ã¸")));
            }

            // True when at least one listing line matches under either spelling.
            return filteredDirList.Count > 0;
        }

        /// <summary>
        /// Returns everything before the last "/", for example "a/b/f.txt" gives "a/b"; null or
        /// empty input gives an empty string.
        /// </summary>
        private string GetParentDirectory(string filePath)
        {
            if (String.IsNullOrEmpty(filePath))
                return string.Empty;

            // A path with no "/" makes LastIndexOf return -1, and Remove then throws
            // ArgumentOutOfRangeException.
            var directoryPath = filePath.Remove(filePath.LastIndexOf('/'));

            return directoryPath;
        }

        private string RemovePathItemsAfterCurrent(Uri destinationUri, string currentSegment)
        {
            // When the segment ends the URI the index equals its length, so the fallback removes
            // only the last character.
            Int32 indexOfSegmentInURI = destinationUri.AbsoluteUri.IndexOf(currentSegment) + currentSegment.Length;
            //if index of last segment + lenght of last Segment is less than the lenght of total absolute uri
            return destinationUri.AbsoluteUri.Remove(indexOfSegmentInURI < destinationUri.AbsoluteUri.Length ?
                indexOfSegmentInURI : destinationUri.AbsoluteUri.Length - 1);
        }

        /// <summary>
        /// Builds an installer command line that carries the current connection settings and client
        /// options to a new install.
        /// </summary>
        public override string CustomInstallerSettings(ClientSettings clientSettings)
        {
            // Default settings are used when none are set, so the command can still be built.
            var ftpSettings = ConnectionSettings;
            if (ftpSettings == null)
                ftpSettings = new ConnectionSettings();

            // Password and user name are encrypted with the default compressor's engine before
            // being placed in the command; the connection type goes in as its integer value
            // without quotes, and MultipleConnectionPath is always empty.
            return string.Format("SDUpdater.msi /qb /l* log.txt "
                 + "SourcePassiveConnection=\"{0}\" "
                 + "SourcePassword=\"{1}\" "
                 + "SourceTimeout=\"{2}\" "
                 + "SourceUrl=\"{3}\" "
                 + "SourceUserName=\"{4}\" "
                 + "SourcePort=\"{5}\"  "
                 + "RunOnce=\"{6}\" "
                 + "Encrypted=\"{7}\" "
                 + "ProcValidation=\"{8}\" "
                 + "ConnectionType={9} "
                 + "MultipleConnectionPath=\"{10}\"",

                 ftpSettings.UsePassiveConnection,
                 Compressor.Default.EncryptionEngine.EncryptString(ftpSettings.Password),
                 ftpSettings.Timeout,
                 ftpSettings.UriString,
                 Compressor.Default.EncryptionEngine.EncryptString(ftpSettings.UserName),
                 ftpSettings.SourcePort,
                 clientSettings.RunOnce,
                 ftpSettings.Encrypted,
                 clientSettings.ProcessValidationEnabled,
                 (int)ftpSettings.ConnectionType,
                 string.Empty);
        }

    }
}
