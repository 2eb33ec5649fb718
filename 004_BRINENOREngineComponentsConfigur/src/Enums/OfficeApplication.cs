namespace BRINENOR.EngineComponents.Configurations.Enums
{
    /// <summary>The Office program that hosts the add-in.</summary>
    public enum OfficeApplication
    {
        None = 0,
        PowerPoint = 1,
        Presentation = PowerPoint,
        Word = 2,
        Excel = 3
    }
}
