namespace BRINENOR.EngineComponents.ObjectShopper.Enumerations
{
    /// <summary>
    /// How a loaded item gets its picture. Default leaves it to the preview generator, Icon shows
    /// the file-type icon and Preview attaches the cached preview. NotInTheCache is what the workers
    /// set to force the preview attachment, so it is the same value as Preview.
    /// </summary>
    public enum PreviewState
    {
        Default,
        Icon,
        Preview,
        NotInTheCache = Preview
    }
}
