namespace BRINENOR.Updater.CommonLibrary
{
    /// <summary>
    /// The argument a client run is started with: ApplicationSettings for a download, a
    /// ProfileFolder for an upload, a PartialDownloadClientConnection for a partial download.
    /// </summary>
    public interface ITransferParam
    {
    }
}
