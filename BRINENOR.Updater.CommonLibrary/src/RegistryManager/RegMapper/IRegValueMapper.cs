namespace BRINENOR.Updater.CommonLibrary.RegistryManager.RegMapper
{
    /// <summary>
    /// Rewrites a string registry value, e.g. a path, before it is written.
    /// </summary>
    public interface IRegValueMapper
    {
        string Parse(string regValue);
    }
}
