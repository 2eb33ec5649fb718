namespace BRINENOR.EngineComponents.Configurations.Enums
{
    /// <summary>Preview and export quality.</summary>
    public enum Quality
    {
        Low = 1,
        Fastest = Low,
        OutputScreen = Low,
        Medium = 2,
        Normal = Medium,
        OutputPrint = Medium,
        High = 3,
        Best = High,
        VideoExport = High
    }
}
