/*
 * Exception type that TransfererBase.TransferFile logs and rethrows, which ends a DownloadTransfer
 * run instead of recording one failure.
 */
using System;

namespace BRINENOR.Updater.CommonLibrary.FileTransferObjects
{
    public class SDFUnAuthorizedException : Exception
    {
        #region Constructors

        public SDFUnAuthorizedException()
        { }

        public SDFUnAuthorizedException(string message) : base(message)
        { }

        public SDFUnAuthorizedException(string message, Exception inner) : base(message, inner) { } 

        #endregion
    }
}
