/*
 * Records the outcome of one file transfer as a file name, a status and an optional exception. The
 * constructor is private, so a result can only come from the three factory methods, and each one
 * fixes the status. Only the failed result keeps an exception; success and obsolete leave Error
 * null. The fields are set once and exposed through getters only.
 */
using System;

namespace BRINENOR.Updater.CommonLibrary.FileTransferObjects
{
    public class TransferResult
    {
        string file;
        TransferStatus status;
        Exception error;

        public string File
        {
            get { return file; }
        }
        public TransferStatus Status
        {
            get { return status; }
        }
        public Exception Error
        {
            get { return error; }
        }

        private TransferResult(string file, TransferStatus status, Exception error)
        {
            this.file = file;
            this.status = status;
            this.error = error;
        }

        public static TransferResult CreateSuccesResult(string file)
        {
            return new TransferResult(file, TransferStatus.Succeded, null);
        }

        /// <summary>
        /// The exception is stored as given and may be null; SharedLogger.WriteError(Exception)
        /// skips a null error without logging it.
        /// </summary>
        public static TransferResult CreateFailedResult(string file, Exception error)
        {
            return new TransferResult(file, TransferStatus.Failed, error);
        }

        public static TransferResult CreateObsoleteResult(string file)
        {
            return new TransferResult(file, TransferStatus.Obsolete, null);
        }

    }
}
