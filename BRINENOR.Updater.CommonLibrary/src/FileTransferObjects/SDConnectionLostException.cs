/*
 * Exception type that TransfererBase.UploadFile and DeleteFile catch and record as a failed result
 * instead of letting it propagate.
 */
using System;

namespace BRINENOR.Updater.CommonLibrary.FileTransferObjects
{
    public class SDConnectionLostException : Exception
    {
        #region Constructors

        public SDConnectionLostException()
        { }

        public SDConnectionLostException(string message) : base(message)
        { }

        public SDConnectionLostException(string message, Exception inner) : base(message, inner)
        { } 

        #endregion
    }
}
