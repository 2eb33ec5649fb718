/*
 * Three quality levels, Low 0, Medium 1 and High 2. Each has alias names that share its value.
 */
namespace BRINENOR.EngineComponents.Configurations.Enums
{
    /// <summary>Preview and export quality.</summary>
    public enum Quality
    {
        Low = 0,
        Fastest = Low,
        OutputScreen = Low,
        Medium,
        Normal = Medium,
        OutputPrint = Medium,
        High,
        Best = High,
        VideoExport = High
    }
}
