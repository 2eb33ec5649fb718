namespace CommonLib.Classes
{
    /// <summary>
    /// Module definition in Configuration.xml
    /// </summary>
    class Module
    {
        /// <summary>
        /// Namespace of module
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// Content of module
        /// </summary>
        public string Content { get; set; }
    }
}
