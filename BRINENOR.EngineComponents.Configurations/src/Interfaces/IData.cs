namespace BRINENOR.EngineComponents.Configurations.Interfaces
{
    /// <summary>Marks the data of a found item (BaseData).</summary>
    public interface IData
    {
    }
}
