/*
 * Wraps another `ClientConnection` for display, forwarding the overridden members to the instance
 * passed to `SetClientConnection`. It adds `RepositoryLocationAlternatePath`, which is stored only
 * on the view. `SetClientConnection` must be called before any overridden member is used, or those
 * members throw. Members not overridden here act on the view's own base list, which the base
 * default constructor creates empty, not on the wrapped object. These include
 * `UploadConnectionSettings`, `GetLocalProfileXmlDownloadConnectionName` and
 * `ResetToDefaultConnectionSetting`.
 */
namespace BRINENOR.Updater.CommonLibrary.Profile.Connection
{
    using System.Collections.Generic;
    using Profile.ProfileContentManager;

    public class ClientConnectionView : ClientConnection
    {
        /// <summary>
        /// The client connection.
        /// </summary>
        private ClientConnection clientConnection;

        /// <summary>
        /// The set client connection.
        /// </summary>
        /// <param name="clientConnection">
        /// The client connection.
        /// </param>
        public void SetClientConnection(ClientConnection clientConnection)
        {
            // The reference is kept, not copied, so edits made through the view change the wrapped
            // object directly.
            this.clientConnection = clientConnection;
        }
        
        /// <summary>
        /// This list belongs to the view alone and is not forwarded to the wrapped connection.
        /// </summary>
        public List<ProfileContentViewConfiguration.RepositorySubItem> RepositoryLocationAlternatePath { get; set; }

        #region Overrides of ClientConnection

        /// <summary>
        /// Gets ClientSetting.
        /// </summary>
        public override ClientSettings ClientSetting
        {
            get
            {
                // Reads go through the wrapped object's getter, so its lazy default creation still
                // applies.
                return this.clientConnection.ClientSetting;
            }

            set
            {
                this.clientConnection.ClientSetting = value;
            }
        }

        /// <summary>
        /// Gets DefaultConnectionSettings.
        /// </summary>
        public override ConnectionSettings DefaultConnectionSettings
        {
            get
            {
                // The wrapped getter may append a default connection to the wrapped list when that
                // list is empty.
                return this.clientConnection.DefaultConnectionSettings;
            }
        }

        /// <summary>
        /// Gets Connections.
        /// </summary>
        public override IEnumerable<ConnectionSettings> Connections
        {
            get
            {
                // This forwards the wrapped list, which can differ from the view's base list used
                // by members not overridden here.
                return this.clientConnection.Connections;
            }
        }

        /// <summary>
        /// Gets ConnectionSettingsCount.
        /// </summary>
        public override int ConnectionSettingsCount
        {
            get
            {
                return this.clientConnection.ConnectionSettingsCount;
            }
        }

        /// <summary>
        /// Gets or sets ProfileName.
        /// </summary>
        public override string ProfileName
        {
            get
            {
                return this.clientConnection.ProfileName;
            }

            set
            {
                this.clientConnection.ProfileName = value;
            }
        }

        /// <summary>
        /// Gets XmlConnections.
        /// </summary>
        public override List<ConnectionSettings> XmlConnections
        {
            get
            {
                // The wrapped object's list is returned, so serializing the view writes the
                // wrapped connections.
                return this.clientConnection.XmlConnections;
            }
        }

        #endregion
    }
}
