namespace BRINENOR.EngineComponents.Configurations.Enums
{
    /// <summary>What happens to a slide's meta tag when the slide is pasted or undone.</summary>
    public enum MetaAction
    {
        PasteOnOtherSlide = 0,
        PasteOnOriginalSlideAfterRemove,
        Undo
    }
}
