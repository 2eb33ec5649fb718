namespace BRINENOR.EngineComponents.ExtensibleMetadata.Enums
{
    /// <summary>
    /// The numbers are explicit, so reordering the members does not change their values.
    /// </summary>
    public enum FileMode:int
    {
        /// <summary>
        /// Read the extended metadata from a specified file.
        /// </summary>
        Read = 0,

        /// <summary>
        /// Read and write the metadata to and from a specified file.
        /// </summary>
        ReadWrite = 1,

        /// <summary>
        /// Write the extended metadata to a specified file.
        /// </summary>
        Write = 2
    }
}
