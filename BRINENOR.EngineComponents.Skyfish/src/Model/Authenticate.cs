namespace BRINENOR.EngineComponents.Skyfish.Model
{
    /// <summary>
    /// Authentication object is used to hold authentication token value
    /// </summary>
    public class Authenticate 
    {
        /// <summary>
        /// Gets or sets the token.
        /// </summary>
        /// <value>
        /// The token.
        /// </value>
        public string Token { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public int Type { get; set; }
        /// <summary>
        /// Gets or sets the owner identifier.
        /// </summary>
        /// <value>
        /// The owner identifier.
        /// </value>
        public int OwnerIdentifier { get; set; }
    }

}
