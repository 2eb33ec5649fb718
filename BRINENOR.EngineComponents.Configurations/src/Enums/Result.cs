namespace BRINENOR.EngineComponents.Configurations.Enums
{
    /// <summary>Outcome of adding or removing a repository.</summary>
    public enum Result
    {
        Success = 0,
        Failed,
        NotFound = Failed,
        Exists,
        AlreadyExists = Exists,
        Invalid,
        Empty = Invalid,
        Predefined,
        NotAllowed = Predefined
    }
}
