namespace BRINENOR.Updater.CommonLibrary.Profile.Prerequisite
{
    /// <summary>
    /// Whether all or any of a prerequisite's items must hold.
    /// </summary>
    public enum PrerequisiteValidationType
    {
        All,
        Any
    }
}
