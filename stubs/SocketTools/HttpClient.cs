// Stand-in for the SocketTools HTTP client component (closed, licensed): the members the updater's
// HTTP transferer calls, handing each request on to System.Net's HttpWebRequest (GET, and the
// WebDAV PUT, DELETE, MKCOL and PROPFIND). A failed request raises OnError with an error code and returns false.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;

namespace SocketTools
{
    public class HttpClient : IDisposable
    {
        public enum HttpProxyType { None }

        [Flags]
        public enum HttpOptions { OptionNone = 0, OptionNoHeaderCache = 1 }

        public enum ErrorCode
        {
            None,
            AccessDenied,
            BadRequest,
            BadResponse,
            ConnectionAborted,
            ConnectionClosed,
            ConnectionPending,
            ConnectionRefused,
            ConnectionReset,
            DirectoryNotFound,
            FTPTransferComplete,
            FileActionAborted,
            FileActionCommandInvalid,
            FileActionDelayed,
            FileActionMemory,
            FileActionNotTaken,
            FileActionStorage,
            FileNotFound,
            HostUnknown,
            NetworkDown,
            NetworkUnreachable,
            NoHandles,
            NoRecovery,
            NotIdenticalURL,
            OperationAborted,
            OperationBlocked,
            OperationCanceled,
            OperationFailed,
            PacketWriteFailure,
            PermissionDenied,
            ProtocolFailed,
            ServerError,
            ServiceUnavailable,
            Timeout,
            TimeoutExpired,
            TransferAborted,
            TransferFailed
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

        public event EventHandler<ErrorEventArgs> OnError;
        public event EventHandler OnTimeout;
        public event EventHandler<CommandEventArgs> OnCommand;
        public event EventHandler OnWrite;

        public string HostName { get; set; }
        public int RemotePort { get; set; } = 80;
        public int LocalPort { get; private set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public int Timeout { get; set; }
        public bool KeepAlive { get; set; }
        public bool Localize { get; set; }
        public bool Secure { get; set; }
        /// <summary>
        /// Options is never read, so OptionNoHeaderCache has no effect here.
        /// </summary>
        public HttpOptions Options { get; set; }
        public HttpProxyType ProxyType { get; set; }
        public string ProxyHost { get; set; }
        public int ProxyPort { get; set; }
        public string ProxyUser { get; set; }
        public string ProxyPassword { get; set; }
        public bool IsConnected { get; private set; }
        public string LastErrorString { get; private set; }
        public string ResultString { get; private set; }

        /// <summary>The component's runtime licence key; this stand-in needs none.</summary>
        public bool Initialize(string licenseKey)
        {
            return true;
        }

        /// <summary>Opens a connection to the server to see that it answers.</summary>
        public bool Connect()
        {
            try
            {
                // Connect only opens and closes a TCP connection to see that the server answers,
                // and each later request opens its own; requests run whether or not Connect was
                // called, unlike the component, which keeps the connection it opens.
                using (var client = new TcpClient())
                {
                    client.Connect(HostName, RemotePort);
                    // This is the port of the short-lived probe connection, not of any later
                    // request.
                    LocalPort = ((IPEndPoint)client.Client.LocalEndPoint).Port;
                }
                IsConnected = true;
                return true;
            }
            catch (SocketException ex)
            {
                ResultString = null;
                return Fail(ex.SocketErrorCode == SocketError.ConnectionRefused ? ErrorCode.ConnectionRefused : ErrorCode.HostUnknown, ex.Message);
            }
        }

        public void Disconnect()
        {
            // Only clears the flag, since no connection is held open.
            IsConnected = false;
        }

        public void Dispose()
        {
            Disconnect();
        }

        public bool GetFile(string localFile, string remoteFile)
        {
            return Run(remoteFile, "GET", request =>
            {
                using (var response = request.GetResponse())
                using (var stream = response.GetResponseStream())
                using (var file = File.Create(localFile))
                    stream.CopyTo(file);
            });
        }

        public bool PutFile(string localFile, string remoteFile)
        {
            bool done = Run(remoteFile, "PUT", request =>
            {
                using (var file = File.OpenRead(localFile))
                {
                    request.ContentLength = file.Length;
                    using (var stream = request.GetRequestStream())
                        file.CopyTo(stream);
                }
                request.GetResponse().Close();
            });
            if (done && OnWrite != null)
                OnWrite(this, EventArgs.Empty);
            return done;
        }

        public bool DeleteFile(string remoteFile)
        {
            return Run(remoteFile, "DELETE", null);
        }

        /// <summary>The paths (from the server's root) in a folder, one a line, from a WebDAV PROPFIND of depth 1.</summary>
        public bool GetFileList(string remotePath, ref string fileList)
        {
            string folder = remotePath.Replace('\\', '/').Trim('/');
            var list = new StringBuilder();
            bool done = Run(folder + "/", "PROPFIND", request =>
            {
                request.Headers.Add("Depth", "1");
                using (var response = request.GetResponse())
                using (var stream = response.GetResponseStream())
                    foreach (var href in XDocument.Load(stream).Descendants(XName.Get("href", "DAV:")))
                    {
                        string path = Uri.UnescapeDataString(new Uri(request.RequestUri, href.Value).AbsolutePath).TrimEnd('/');
                        if (path.Trim('/') != folder)
                            list.Append(path).Append("\r\n");
                    }
            });
            fileList = list.ToString();
            return done;
        }

        /// <summary>Creates a folder (WebDAV MKCOL).</summary>
        public bool MakeDirectory(string remotePath)
        {
            return Run(remotePath, "MKCOL", null);
        }

        public bool RemoveDirectory(string remotePath)
        {
            return Run(remotePath.TrimEnd('/') + "/", "DELETE", null);
        }

        private bool Run(string remotePath, string method, Action<HttpWebRequest> transfer)
        {
            var uri = new UriBuilder(Secure ? "https" : "http", HostName, RemotePort, remotePath.Replace('\\', '/')).Uri;
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(uri);
                request.Method = method;
                request.KeepAlive = KeepAlive;
                // The proxy properties are never used here, so every request goes direct.
                request.Proxy = null;
                if (!string.IsNullOrEmpty(UserName))
                    request.Credentials = new NetworkCredential(UserName, Password);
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
                var response = ex.Response as HttpWebResponse;
                ResultString = response != null ? string.Format("{0} {1}", (int)response.StatusCode, response.StatusDescription) : null;
                // OnCommand fires here only for a failed request that got a response, while the
                // component raises it for each server reply.
                if (response != null && OnCommand != null)
                    OnCommand(this, new CommandEventArgs((int)response.StatusCode, ResultString));
                if (ex.Status == WebExceptionStatus.Timeout && OnTimeout != null)
                    OnTimeout(this, EventArgs.Empty);
                return Fail(ToErrorCode(ex, response), ex.Message);
            }
            catch (IOException ex)
            {
                return Fail(ErrorCode.FileNotFound, ex.Message);
            }
        }

        private bool Fail(ErrorCode code, string message)
        {
            LastErrorString = message;
            if (OnError != null)
                OnError(this, new ErrorEventArgs(code, message));
            return false;
        }

        private static ErrorCode ToErrorCode(WebException ex, HttpWebResponse response)
        {
            if (response != null)
            {
                switch (response.StatusCode)
                {
                    case HttpStatusCode.Unauthorized: return ErrorCode.AccessDenied;
                    case HttpStatusCode.Forbidden: return ErrorCode.PermissionDenied;
                    case HttpStatusCode.NotFound: return ErrorCode.FileNotFound;
                    case HttpStatusCode.Conflict: return ErrorCode.DirectoryNotFound;
                    case HttpStatusCode.BadRequest: return ErrorCode.BadRequest;
                    case HttpStatusCode.ServiceUnavailable: return ErrorCode.ServiceUnavailable;
                    default: return (int)response.StatusCode >= 500 ? ErrorCode.ServerError : ErrorCode.BadResponse;
                }
            }
            switch (ex.Status)
            {
                case WebExceptionStatus.NameResolutionFailure: return ErrorCode.HostUnknown;
                case WebExceptionStatus.ConnectFailure: return ErrorCode.ConnectionRefused;
                case WebExceptionStatus.ConnectionClosed: return ErrorCode.ConnectionClosed;
                case WebExceptionStatus.Timeout: return ErrorCode.Timeout;
                case WebExceptionStatus.RequestCanceled: return ErrorCode.OperationCanceled;
                default: return ErrorCode.TransferFailed;
            }
        }
    }
}
