namespace BRINENOR.EngineComponents.Configurations.Application.Merge
{
    /// <summary>The kinds of a merge lookup, read by name from the lookup file.</summary>
    public enum LookupType
    {
    }
}
