namespace BRINENOR.Updater.CommonLibrary
{
    /// <summary>
    /// How a listed file is updated: a failed transfer of a Required file is an error, of any
    /// other file it is ignored. The code spells Overwrite two ways; they are one value.
    /// </summary>
    public enum UpdateOption
    {
        None,
        Required,
        Overwrite,
        OverWrite = Overwrite
    }
}
