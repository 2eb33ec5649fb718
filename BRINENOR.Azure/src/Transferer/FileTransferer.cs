/*
 * Wraps a WCF BlobServiceClient to download, upload and delete blobs in a single container, named
 * by the last segment of the Uri given to the constructor. Each operation clears the last error,
 * calls the service, keeps the reply in currentresult, and on failure raises DownLoadError and
 * returns false. LastError later builds its text from that stored reply. Uploads are checked
 * against the configured message size before the file is read, and a leading container name is
 * stripped from remote paths.
 */
using BRINENOR.Azure.FileTransferer;
using BRINENOR.Azure.FileTransferer.BlobTransferService;
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;

namespace BRINENOR.Azure.Transferer
{
    public class FileTransferer : IDisposable
    {
        private const string ErrorFileWithParam = "For file {0}";
        /// <summary>
        /// Built with the parameterless constructor, so its endpoint comes from configuration and
        /// the Uri only supplies the container name.
        /// </summary>
        private BlobServiceClient bsClient;
        /// <summary>
        /// The reply from the most recent service call that returned, which LastError reads.
        /// </summary>
        private ContractResult currentresult;
        /// <summary>
        /// Null until the first operation; each operation then resets it to empty, and only
        /// LastError fills it.
        /// </summary>
        private string lastError;
        private Uri remoteAddress;
        private bool disposed;
        public event DownloadErroHandler DownLoadError;


        /// <summary>
        /// A null Uri is not rejected here; it only fails when CurrentContainer is read inside an
        /// operation, and that failure is reported through the event.
        /// </summary>
        public FileTransferer(Uri source)
        {
            remoteAddress = source;
            bsClient = new BlobServiceClient();
        }

        #region  Public Methods

        public void Initialize(string accountName, string storageKey)
        {
            this.bsClient.Initialize(accountName, storageKey);
        }

        /// <summary>
        /// Returns true only when the reply has no exceptions, its result is Downloaded, and it is
        /// a ContractDownloadResult with non-null Data. A Downloaded reply without data returns
        /// false and raises no event.
        /// </summary>
        public bool GetFile(string localFile, string remoteFile)
        {
            try
            {
                this.SetLastError(string.Empty, "Trace unavailable");
                this.currentresult = this.bsClient.DownloadFile(this.CurrentContainer, this.StripContainer(remoteFile));

                if (this.currentresult.Exceptions == null &&
                    this.currentresult.Result == BlobResult.Downloaded)
                {
                    ContractDownloadResult result = this.currentresult as ContractDownloadResult;

                    if (result != null && result.Data != null)
                    {
                        this.SaveMemoryByteArrToFile(result.Data, localFile);
                        return true;
                    }
                }
                else
                {
                    var error = new DownloadErrorEventArgs();
                    // The text is the last exception's message, a dash, then the result name, for
                    // example "Blob missing-FileNotFound". A non-null but empty Exceptions array
                    // gives just the result name, such as "Downloaded".
                    error.Message = (this.currentresult.Exceptions != null &&
                           this.currentresult.Exceptions.Count() > 0
                           ? (this.currentresult.Exceptions.Last().Message + "-")
                           : string.Empty) + this.currentresult.Result;
                    this.OnError(error);
                }
                return false;
            }
            catch (Exception ex)
            {
                var error = new DownloadErrorEventArgs();
                error.Message = ex.Message;
                this.OnError(error);
                return false;
            }
        }

        public bool PutFile(string localFile, string remoteFile)
        {
            try
            {
                this.SetLastError(string.Empty, "Trace unavailable");
                byte[] data = { };

                string errorMessage;
                using (FileStream fileStream = new FileStream(localFile, FileMode.Open, FileAccess.Read))
                {
                    // The check runs on the file length before any byte is read, and a failure
                    // gives a message such as "The maximum message size 64 MB has been exceeded -
                    // For file a.txt".
                    if (!ContentValidation.ValidateContentSize(fileStream.Length, out errorMessage))
                    {
                        var errorEvnetArgs = new DownloadErrorEventArgs()
                       {
                           Message = errorMessage + " - " + string.Format(ErrorFileWithParam, localFile)
                       };
                        this.OnError(errorEvnetArgs);
                        return false;
                    }

                    // The buffer is sized to the whole file, so the complete content is sent in
                    // one call.
                    byte[] bytes = new byte[fileStream.Length];
                    int numBytesToRead = (int)fileStream.Length;
                    int numBytesRead = 0;
                    // Read may return fewer bytes than requested, so the offset moves forward and
                    // the remaining count drops until it reaches zero or the end of the file.
                    while (numBytesToRead > 0)
                    {
                        // Read may return anything from 0 to numBytesToRead.
                        int n = fileStream.Read(bytes, numBytesRead, numBytesToRead);
                        // This points data at the same buffer on every pass. For a zero-length
                        // file the loop never runs, and the empty initial array is uploaded.
                        data = bytes;

                        // Break when the end of the file is reached.
                        if (n == 0)
                            break;

                        numBytesRead += n;
                        numBytesToRead -= n;
                    }
                }

                this.currentresult = this.bsClient.UploadFile(CurrentContainer, data, this.StripContainer(remoteFile));
                // Any non-null Exceptions array, even an empty one, counts as a failure, as does
                // any result other than Uploaded.
                if (this.currentresult.Exceptions != null || !this.currentresult.Result.Equals(BlobResult.Uploaded))
                {
                    var errorEvnetArgs = new DownloadErrorEventArgs()
                    {
                        Message = (this.currentresult.Exceptions != null &&
                           this.currentresult.Exceptions.Count() > 0
                           ? (this.currentresult.Exceptions.Last().Message + "-")
                           : string.Empty) + this.currentresult.Result
                    };
                    this.OnError(errorEvnetArgs);
                }
                else
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                var errorEvnetArgs = new DownloadErrorEventArgs() { Message = ex.Message };
                this.OnError(errorEvnetArgs);
                return false;
            }
        }

        /// <summary>
        /// Deleting a blob that is not there counts as success. A FileNotFound result returns true
        /// without raising the event, even when exceptions are present.
        /// </summary>
        public bool DeleteFile(string remoteFile, out BlobResult blobResult)
        {
            try
            {
                this.SetLastError(string.Empty, "Trace unavailable");
                this.currentresult = bsClient.DeleteFile(CurrentContainer, this.StripContainer(remoteFile));

                // Assigned before any check, so the out value is the service's result on every
                // path that gets a reply. If the call throws, it becomes Error.
                blobResult = this.currentresult.Result;

                if (this.currentresult.Exceptions != null || !this.currentresult.Result.Equals(BlobResult.Deleted))
                {
                    if (this.currentresult.Result == BlobResult.FileNotFound)
                    {
                        return true;
                    }
                    var error = new DownloadErrorEventArgs()
                    {
                        Message = (this.currentresult.Exceptions != null &&
                           this.currentresult.Exceptions.Count() > 0
                           ? (this.currentresult.Exceptions.Last().Message + "-")
                           : string.Empty) + this.currentresult.Result
                    };

                    this.OnError(error);
                }
                else
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                blobResult = BlobResult.Error;
                var error = new DownloadErrorEventArgs()
                {
                    Message = ex.Message
                };
                this.OnError(error);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Fills lastError on request from the last exception of the stored reply, and only while
        /// lastError is still empty. Before any operation it returns null; after one whose reply
        /// had no exceptions it returns an empty string.
        /// </summary>
        public string LastError()
        {
            if (string.IsNullOrEmpty(lastError) && currentresult != null && currentresult.Exceptions != null && currentresult.Exceptions.Count() > 0)
            {
                this.SetLastError(currentresult.Exceptions.Last().Message, "Trace unavailable");
            }

            return this.lastError;
        }
      
        #region IDisposable and Destructor Region
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The client is closed only in the Opened or Opening state, but disposed is set in every
        /// case. The finalizer path, with disposing false, leaves the client alone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                    if (bsClient != null)
                        if (bsClient.State == CommunicationState.Opened || bsClient.State == CommunicationState.Opening)
                        {
                            bsClient.Close();
                            bsClient = null;
                        }
                disposed = true;
            }
        }

        ~FileTransferer()
        {
            this.Dispose(false);
        }

        #endregion

       /// <summary>
       /// Does not set disposed, but once the client is Closed a later Dispose skips its own Close
       /// call.
       /// </summary>
       public void Close()
        {
            bsClient.Close();
        }
        #region  Private Methods

        private string CurrentContainer
        {
            get
            {
                if (remoteAddress == null)
                {
                    throw new Exception("Source is not initialized");
                }

                return remoteAddress.Segments.Last().Replace("/", "");
            }
        }

        private string StripContainer(string remotFilePath)
        {
            // "files/report.txt" and "/files/report.txt" become "report.txt": only a leading
            // container name is removed, and leading slashes are trimmed before and after it.
            string path = remotFilePath.TrimStart(new char[] { '/' });
            // The trailing slash in the test stops "files2/a.txt" from being cut, and the match is
            // case-sensitive, so "Files/a.txt" keeps its prefix.
            return (path.StartsWith(CurrentContainer + "/") ? path.Substring(CurrentContainer.Length) : path).TrimStart(new char[] { '/' });
        }

        private void SetLastError(Exception ex)
        {
            // Unlike the string overload's default, this keeps the exception's real stack trace in
            // the text.
            this.SetLastError(ex.Message, ex.StackTrace);
        }

        private void SetLastError(string message, string stackTrace = "Trace unavailable")
        {
            // Produces text such as "Exception : msg at Trace unavailable". An empty message clears
            // it, as each call does before it starts.
            this.lastError = string.IsNullOrEmpty(message) ? string.Empty : string.Format("Exception : {0} at {1}",
                    message,
                    stackTrace);
        }

        /// <summary>
        /// With no handler attached, a failure is visible only through the false return value.
        /// </summary>
        protected virtual void OnError(DownloadErrorEventArgs e)
        {
            if (this.DownLoadError != null)
            {
                this.DownLoadError(this, e);
            }
        }

        /// <summary>
        /// FileMode.Create replaces an existing file or creates a new one. The target directory
        /// must already exist, or the write throws and the calling GetFile reports it.
        /// </summary>
        private void SaveMemoryByteArrToFile(byte[] bytes, string filePath)
        {
            // Writes a block of bytes to this stream using data from
            // a byte array.
            using (System.IO.FileStream readStream = new System.IO.FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                readStream.Write(bytes, 0, bytes.Length);
            }
        }
        #endregion

        public delegate void DownloadErroHandler(object sender, DownloadErrorEventArgs e);
    }
}
