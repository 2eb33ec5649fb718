namespace BRINENOR.EngineComponents.Configurations.Enums
{
    /// <summary>What a tag is attached to, or which part of a tag is meant.</summary>
    public enum TagType
    {
        None = 0,
        Default,
        Slide,
        Shape,
        Field,
        Control,
        Image,
        AttributeSet,
        Identifier,
        CaptureCollection,
        Source
    }
}
