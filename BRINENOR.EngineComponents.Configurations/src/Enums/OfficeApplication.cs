namespace BRINENOR.EngineComponents.Configurations.Enums
{
    /// <summary>The Office program that hosts the add-in.</summary>
    public enum OfficeApplication
    {
        None = 0,
        PowerPoint = 1,
        Word = 2,
        Excel = 3,
        /// <summary>PowerPoint, as the presentation add-in names its ribbon settings.</summary>
        Presentation = 4
    }
}
