namespace BRINENOR.EngineComponents.Configurations.Enums
{
    /// <summary>What a node of the repository tree stands for.</summary>
    public enum TreeNodeType
    {
        File = 0,
        Directory,
        Folder = Directory,
        Year,
        Shadow
    }
}
