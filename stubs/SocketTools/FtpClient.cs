// Stand-in for the SocketTools FTP client component (closed, licensed): the members the updater's
// FTP transferer calls, handing each command on to System.Net's FtpWebRequest. A failed command
// raises OnError with an error code, as the component does, and returns false.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace SocketTools
{
    public class FtpClient : IDisposable
    {
        public enum FtpProxyType { FTP_PROXY_DEFAULT }
        public enum FtpFileType { FILE_TYPE_ASCII, FILE_TYPE_BINARY }

        public enum ErrorCode
        {
            ST_ERROR_NONE = 0,
            WSAEACCES = 10013,
            WSAEDESTADDRREQ = 10039,
            WSAEPROTOTYPE = 10041,
            WSAEADDRNOTAVAIL = 10049,
            WSAENETDOWN = 10050,
            WSAENETUNREACH = 10051,
            WSAECONNABORTED = 10053,
            WSAECONNRESET = 10054,
            WSAENOTCONN = 10057,
            WSAESHUTDOWN = 10058,
            WSAECONNREFUSED = 10061,
            WSAEHOSTDOWN = 10064,
            WSAEHOSTUNREACH = 10065,
            WSASYSNOTREADY = 10091,
            WSANOTINITIALISED = 10093,
            WSAHOST_NOT_FOUND = 11001,
            WSATRY_AGAIN = 11002,
            WSANO_RECOVERY = 11003,
            WSANO_DATA = 11004,
            ST_ERROR_NOT_CONNECTED = 0x40000001,
            ST_ERROR_INVALID_ADDRESS,
            ST_ERROR_CONNECTION_FAILED,
            ST_ERROR_INVALID_HOSTNAME,
            ST_ERROR_HOST_UNREACHABLE,
            ST_ERROR_CONNECTION_CLOSED,
            ST_ERROR_CONNECTION_REFUSED,
            ST_ERROR_OPERATION_CANCELED,
            ST_ERROR_DATA_CONNECTION_RESET,
            ST_ERROR_DATA_CONNECTION_REFUSED,
            ST_ERROR_OPERATION_WOULD_BLOCK,
            ST_ERROR_SERVER_NOT_RESPONDING,
            ST_ERROR_SERVER_CONNECTION_LOST,
            ST_ERROR_FILE_NOT_FOUND
        }

        public class ErrorEventArgs : EventArgs
        {
            public ErrorEventArgs(ErrorCode error, string description) { Error = error; Description = description; }
            public ErrorCode Error { get; private set; }
            public string Description { get; private set; }
        }

        public class CommandEventArgs : EventArgs
        {
            public CommandEventArgs(int resultCode, string resultString) { ResultCode = resultCode; ResultString = resultString; }
            public int ResultCode { get; private set; }
            public string ResultString { get; private set; }
        }

        public class PutFileEventArgs : EventArgs
        {
            public PutFileEventArgs(string localFile, string remoteFile) { LocalFile = localFile; RemoteFile = remoteFile; }
            public string LocalFile { get; private set; }
            public string RemoteFile { get; private set; }
        }

        public delegate void OnErrorEventHandler(object sender, ErrorEventArgs e);
        public delegate void OnCommandEventHandler(object sender, CommandEventArgs e);
        public delegate void OnPutFileEventHandler(object sender, PutFileEventArgs e);

        public event OnErrorEventHandler OnError;
        public event EventHandler OnTimeout;
        public event OnCommandEventHandler OnCommand;
        public event OnPutFileEventHandler OnPutFile;

        public string HostName { get; set; }
        public int RemotePort { get; set; } = 21;
        /// <summary>
        /// Never set here, so it stays 0, while the component reports the local port of its
        /// connection.
        /// </summary>
        public int LocalPort { get; private set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool Passive { get; set; }
        public int Timeout { get; set; }
        public bool KeepAlive { get; set; }
        public bool Localize { get; set; }
        public bool Secure { get; set; }
        public FtpFileType FileType { get; set; }
        public FtpProxyType ProxyType { get; set; }
        public string ProxyHost { get; set; }
        public int ProxyPort { get; set; }
        public string ProxyUser { get; set; }
        public string ProxyPassword { get; set; }
        public bool IsConnected { get; private set; }
        public string URL { get; private set; }
        public string LastErrorString { get; private set; }
        public string ResultString { get; private set; }

        /// <summary>The component's runtime licence key; this stand-in needs none.</summary>
        public bool Initialize(string licenseKey)
        {
            return true;
        }

        /// <summary>Logs in by asking the server for its current folder.</summary>
        public bool Connect()
        {
            // No session is held here: every command builds its own FtpWebRequest and logs in
            // again, and commands run whether or not Connect succeeded, unlike the component,
            // whose commands use the connection Connect opens.
            IsConnected = Run("/", WebRequestMethods.Ftp.PrintWorkingDirectory, null);
            return IsConnected;
        }

        public void Disconnect()
        {
            // Only clears the flag, since there is no open session to close; later commands still
            // run.
            IsConnected = false;
        }

        public void Dispose()
        {
            Disconnect();
        }

        public bool GetFile(string localFile, string remoteFile)
        {
            return Run(remoteFile, WebRequestMethods.Ftp.DownloadFile, request =>
            {
                using (var response = request.GetResponse())
                using (var stream = response.GetResponseStream())
                using (var file = File.Create(localFile))
                    stream.CopyTo(file);
            });
        }

        public bool PutFile(string localFile, string remoteFile)
        {
            bool done = Run(remoteFile, WebRequestMethods.Ftp.UploadFile, request =>
            {
                using (var file = File.OpenRead(localFile))
                using (var stream = request.GetRequestStream())
                    file.CopyTo(stream);
                request.GetResponse().Close();
            });
            if (done && OnPutFile != null)
                OnPutFile(this, new PutFileEventArgs(localFile, remoteFile));
            return done;
        }

        public bool DeleteFile(string remoteFile)
        {
            return Run(remoteFile, WebRequestMethods.Ftp.DeleteFile, null);
        }

        public bool MakeDirectory(string remotePath)
        {
            return Run(remotePath, WebRequestMethods.Ftp.MakeDirectory, null);
        }

        public bool RemoveDirectory(string remotePath)
        {
            return Run(remotePath, WebRequestMethods.Ftp.RemoveDirectory, null);
        }

        /// <summary>
        /// The entries of a folder, one a line, each as the folder's path and its name, as a server
        /// answers "NLST path" (FtpWebRequest changes into the folder's parent first, so the names
        /// come back without the path).
        /// </summary>
        public bool GetFileList(string remotePath, ref string fileList, bool followLinks)
        {
            string list = string.Empty;
            bool done = Run(remotePath, WebRequestMethods.Ftp.ListDirectory, request =>
            {
                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                    list = string.Concat(reader.ReadToEnd().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(name => remotePath.TrimEnd('/') + "/" + name.Substring(name.LastIndexOf('/') + 1) + "\r\n"));
            });
            fileList = list;
            return done;
        }

        private bool Run(string remotePath, string method, Action<FtpWebRequest> transfer)
        {
            var uri = new UriBuilder("ftp", HostName, RemotePort, remotePath.Replace('\\', '/')).Uri;
            URL = uri.AbsoluteUri;
            try
            {
                var request = (FtpWebRequest)WebRequest.Create(uri);
                request.Method = method;
                request.Credentials = new NetworkCredential(UserName, Password);
                request.UsePassive = Passive;
                request.KeepAlive = KeepAlive;
                request.EnableSsl = Secure;
                request.UseBinary = FileType == FtpFileType.FILE_TYPE_BINARY;
                // The proxy properties (ProxyType, ProxyHost, ProxyPort, ProxyUser, ProxyPassword)
                // are never used, so every request goes direct.
                request.Proxy = null;
                if (Timeout > 0)
                    request.Timeout = Timeout * 1000;
                if (transfer != null)
                    transfer(request);
                else
                    request.GetResponse().Close();
                ResultString = null;
                return true;
            }
            catch (WebException ex)
            {
                var response = ex.Response as FtpWebResponse;
                ResultString = response != null ? response.StatusDescription : null;
                if (ex.Status == WebExceptionStatus.Timeout && OnTimeout != null)
                    OnTimeout(this, EventArgs.Empty);
                return Fail(ToErrorCode(ex, response), ex.Message);
            }
            catch (IOException ex)
            {
                return Fail(ErrorCode.ST_ERROR_FILE_NOT_FOUND, ex.Message);
            }
        }

        private bool Fail(ErrorCode code, string message)
        {
            LastErrorString = message;
            // OnCommand is raised here only when a command fails and the server sent a reply,
            // while the component raises it for each reply.
            if (ResultString != null && OnCommand != null)
                OnCommand(this, new CommandEventArgs(ResultCode(ResultString), ResultString));
            if (OnError != null)
                OnError(this, new ErrorEventArgs(code, message));
            return false;
        }

        private static int ResultCode(string resultString)
        {
            int code;
            return resultString.Length >= 3 && int.TryParse(resultString.Substring(0, 3), out code) ? code : 0;
        }

        private static ErrorCode ToErrorCode(WebException ex, FtpWebResponse response)
        {
            if (response != null)
            {
                switch (response.StatusCode)
                {
                    case FtpStatusCode.NotLoggedIn:
                    case FtpStatusCode.NeedLoginAccount:
                        return ErrorCode.WSAEACCES;
                    case FtpStatusCode.ActionNotTakenFileUnavailable:
                        return response.StatusDescription.Contains("Permission denied") ? ErrorCode.WSAEACCES : ErrorCode.ST_ERROR_FILE_NOT_FOUND;
                    case FtpStatusCode.ServiceNotAvailable:
                        return ErrorCode.ST_ERROR_SERVER_NOT_RESPONDING;
                    case FtpStatusCode.CantOpenData:
                        return ErrorCode.ST_ERROR_DATA_CONNECTION_REFUSED;
                    case FtpStatusCode.ConnectionClosed:
                        return ErrorCode.ST_ERROR_CONNECTION_CLOSED;
                    default:
                        return ErrorCode.ST_ERROR_FILE_NOT_FOUND;
                }
            }
            var socket = ex.InnerException as SocketException;
            if (socket != null)
                return (ErrorCode)socket.ErrorCode;
            switch (ex.Status)
            {
                case WebExceptionStatus.NameResolutionFailure: return ErrorCode.ST_ERROR_INVALID_HOSTNAME;
                case WebExceptionStatus.ConnectFailure: return ErrorCode.ST_ERROR_CONNECTION_REFUSED;
                case WebExceptionStatus.ConnectionClosed: return ErrorCode.ST_ERROR_CONNECTION_CLOSED;
                case WebExceptionStatus.Timeout: return ErrorCode.ST_ERROR_SERVER_NOT_RESPONDING;
                case WebExceptionStatus.RequestCanceled: return ErrorCode.ST_ERROR_OPERATION_CANCELED;
                default: return ErrorCode.ST_ERROR_CONNECTION_FAILED;
            }
        }
    }
}
