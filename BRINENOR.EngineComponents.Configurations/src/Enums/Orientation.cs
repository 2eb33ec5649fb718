namespace BRINENOR.EngineComponents.Configurations.Enums
{
    /// <summary>Page or slide orientation; Source keeps the item's own.</summary>
    public enum Orientation
    {
        Portrait = 0,
        Standard = Portrait,
        Landscape,
        Source
    }
}
