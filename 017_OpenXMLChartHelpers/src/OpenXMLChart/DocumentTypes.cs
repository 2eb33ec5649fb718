namespace OpenXMLChart
{
    /// <summary>
    /// Types of documents that this handler is valid for.
    /// </summary>
    public enum DocumentTypes
    {
        /// <summary>
        /// Chart parts and theme override parts are the two kinds named.
        /// </summary>
        Chart,
        ThemeOverride
    }
}
