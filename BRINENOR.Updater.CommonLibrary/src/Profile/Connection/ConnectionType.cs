namespace BRINENOR.Updater.CommonLibrary.Profile.Connection
{
    /// <summary>
    /// Standard connections pick their transferer by source type (network, FTP, HTTP).
    /// </summary>
    public enum ConnectionType
    {
        Standard,
        SharePointWS,
        Azure
    }
}
