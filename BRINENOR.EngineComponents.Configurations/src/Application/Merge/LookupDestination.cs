namespace BRINENOR.EngineComponents.Configurations.Application.Merge
{
    /// <summary>Where a merge lookup writes, read by name from the lookup file.</summary>
    public enum LookupDestination
    {
    }
}
