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
        ThemeOverride,
        /// <summary>
        /// The shared string table of the package's data.
        /// </summary>
        SharedString,
        /// <summary>
        /// The package's main part, named by its root relationship (in a chart template, the chart).
        /// </summary>
        DocumentXML
    }
}
