namespace BRINENOR.EngineComponents.Configurations.Search.Enums
{
    /// <summary>
    /// Which terms a query searches for: Any the whole text and its words, Exact the whole text
    /// only, All the words only.
    /// </summary>
    public enum Match
    {
        Any = 0,
        Both = Any,
        AnyTag = Any,
        Exact,
        Full = Exact,
        All,
        Individual = All
    }
}
