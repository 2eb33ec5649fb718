namespace BRINENOR.Updater.CommonLibrary.Profile.Connection
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Serialized inside ClientConnection. Both flags default to false, matching the registry
    /// loader's defaults.
    /// </summary>
    [Serializable]
    public class ClientSettings
    {
        /// <summary>
        /// Gets or sets a value indicating whether RunOnce.
        /// </summary>
        public bool RunOnce { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether ProcessValidationEnabled.
        /// </summary>
        public bool ProcessValidationEnabled { get; set; }
    }
}
