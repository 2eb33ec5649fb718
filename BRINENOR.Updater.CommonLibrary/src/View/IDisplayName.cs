namespace BRINENOR.Updater.CommonLibrary.View
{
    /// <summary>
    /// Marks an item that a view lists by its name.
    /// </summary>
    public interface IDisplayName
    {
    }
}
