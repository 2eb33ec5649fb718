namespace BRINENOR.Updater.CommonLibrary.FileTransferObjects
{
    /// <summary>
    /// Outcome of one transfer. The code spells success three ways; they are one value.
    /// </summary>
    public enum TransferStatus
    {
        Succeeded,
        Failed,
        Obsolete,
        Success = Succeeded,
        Succeded = Succeeded
    }

    /// <summary>
    /// Kind of a progress message: the main steps, their details, the bar and its text, warnings
    /// and errors, and messages for the log only.
    /// </summary>
    public enum TransferProgressLevel
    {
        None,
        Main,
        Detail,
        Progress,
        ProgressMessage,
        Warning,
        Critical,
        Fine,
        Debug,
        Performance
    }

    /// <summary>
    /// Steps of the download and upload runs (see ProgressMileStoneConfig).
    /// </summary>
    public enum ProgressMileStone
    {
        UnStarted,
        PreFlightStart,
        PreFlightEnd,
        PrerequisiteStart,
        PrerequisiteEnd,
        DownloadToCacheStart,
        DownloadToCacheEnd,
        UpdateFromCacheStart,
        UpdateFromCacheEnd,
        DeleteObsolateFilesStart,
        DeleteObsolateFilesEnd,
        UpdateRegistryStart,
        UpdateRegistryEnd,
        UploadUnStarted,
        UploadInitialized,
        UploadDeleteObsoleteFilesStarted,
        UploadDeleteObsoleteFilesEnd,
        UploadStarted,
        UploadEnd
    }
}
