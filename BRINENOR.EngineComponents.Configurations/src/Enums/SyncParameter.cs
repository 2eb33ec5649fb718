namespace BRINENOR.EngineComponents.Configurations.Enums
{
    /// <summary>What started a settings synchronisation.</summary>
    public enum SyncParameter
    {
        None = 0,
        UserClicked
    }
}
