/*
 * Error text passed to DownLoadError handlers for every transfer operation.
 */
using System;

namespace BRINENOR.Azure.Transferer
{
    public class DownloadErrorEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
