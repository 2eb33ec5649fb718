namespace BRINENOR.EngineComponents.Configurations.Interfaces
{
    /// <summary>Marks an item that carries an aspect ratio, orientation and quality (BaseData).</summary>
    public interface IResolution
    {
    }
}
