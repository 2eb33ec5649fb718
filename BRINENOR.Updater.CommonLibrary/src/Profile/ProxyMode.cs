namespace BRINENOR.Updater.CommonLibrary.Profile
{
    /// <summary>
    /// Proxy a connection goes through.
    /// </summary>
    public enum ProxyMode
    {
        proxyNone
    }
}
