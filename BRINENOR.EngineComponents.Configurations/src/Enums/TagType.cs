namespace BRINENOR.EngineComponents.Configurations.Enums
{
    /// <summary>What a tag is attached to, or which part of a tag is meant. A slide's tags are its
    /// attribute set and a picture's its identifier: those names share the value.</summary>
    public enum TagType
    {
        None = 0,
        Default,
        Slide,
        Shape,
        Field,
        Control,
        Image,
        AttributeSet = Slide,
        Identifier = Image,
        CaptureCollection = Image + 1,
        Source
    }
}
