/*
 * Pairs a client connection with the URI chosen for a partial transfer.
 */
using System;

namespace BRINENOR.Updater.CommonLibrary.Profile.Connection
{
    public class PartialDownloadClientConnection : ITransferParam
    {
        public ClientConnection Connection { get; set; }

        public Uri SelectedPath { get; set; }
    }
}
