namespace BRINENOR.EngineComponents.Configurations.Search.Enums
{
    /// <summary>
    /// How found terms are ranked: Exact gives every hit the same rank, Weighted ranks the
    /// earlier words of the query higher.
    /// </summary>
    public enum Rank
    {
        Exact = 0,
        Default = Exact,
        Weighted,
        First = Weighted,
        None,
        Descending,
        TimeCode
    }
}
