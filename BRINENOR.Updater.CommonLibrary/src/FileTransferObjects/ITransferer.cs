using System;
using System.Collections.Generic;
using BRINENOR.Updater.CommonLibrary;
using BRINENOR.Updater.CommonLibrary.FileTransferObjects;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;

namespace BRINENOR.Updater.FileTransferObjects
{
    /// <summary>
    /// Which path of an UpdaterFile a transfer reads or writes. The client library's names are
    /// the same values: Source, Url and Remote are the repository, Cache the cache folder, Office
    /// the installed destination, CommandFolder the repository and TempFolder the cache (for the file list), Local the custom folder a transfer reads from or writes to.
    /// </summary>
    public enum PathType
    {
        SourceFolder,
        CacheFolder,
        DestinationFolder,
        CustomFolderUpload,
        CustomFolderDownload,
        Source = SourceFolder,
        Url = SourceFolder,
        Remote = SourceFolder,
        Cache = CacheFolder,
        Office = DestinationFolder,
        Local = CustomFolderDownload,
        CommandFolder = SourceFolder,
        TempFolder = CacheFolder
    }

    /// <summary>
    /// A transferer for one connection: the download, upload and delete passes over
    /// TransferFileList (TransfererBase holds them all).
    /// </summary>
    public interface ITransferer : IDisposable
    {
        event EventHandler<TransferProgressEventArgs> ProgressChanged;
        InstalledFilesListHandler InstalledFilesHandler { get; set; }
        List<UpdaterFile> TransferFileList { get; set; }
        IList<TransferResult> Results { get; }
        IList<TransferResult> Errors { get; }
        bool HasErrors { get; }
        string ErrorMessages { get; }
        string CustomDestinationDirectory { get; set; }
        void DownloadTransfer();
        void UploadTransfer();
        void DeleteTransfer();
        void RemoveDuplicates();
        string CustomInstallerSettings(ClientSettings clientSettings);
        double TestDownloadSpeed(UpdaterFile fileToTransfer);
    }
}
