namespace BRINENOR.Updater.CommonLibrary.Profile.Events
{
    /// <summary>
    /// Where ConnectionMonitor saw the connections change.
    /// </summary>
    public enum ConnectionChangeType
    {
        Registry,
        File
    }
}
