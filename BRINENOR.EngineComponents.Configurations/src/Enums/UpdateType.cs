namespace BRINENOR.EngineComponents.Configurations.Enums
{
    /// <summary>The user's answer when a linked slide has changed at its source.</summary>
    public enum UpdateType
    {
        SingleSlide = 0,
        AllSlide,
        SkipSlide,
        NoToAll,
        Unlink,
        Delete,
        DeleteAllUnlinked,
        Cache
    }
}
