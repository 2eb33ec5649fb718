/*
 * Because it derives from SDConnectionLostException, UploadFile and DeleteFile catch it too and
 * record it as a failed result.
 */
using System;

namespace BRINENOR.Updater.CommonLibrary.FileTransferObjects
{
    public class SDFileTransferException : SDConnectionLostException
    {
        #region Constructors

        public SDFileTransferException()
        { }

        public SDFileTransferException(string message) : base(message)
        { }

        public SDFileTransferException(string message, Exception inner) : base(message, inner) { } 
        #endregion
    }
}
