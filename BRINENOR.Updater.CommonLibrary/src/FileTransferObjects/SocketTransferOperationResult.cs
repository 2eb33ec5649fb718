/*
 * Pairs a success flag with the value an operation returned.
 */
using System;

namespace BRINENOR.Updater.CommonLibrary.FileTransferObjects
{
    public class SocketTransferOperationResult<T>
    {
        public Boolean Result { get; set; }
        public T ReturnedValue { get; set; }
    }
}
