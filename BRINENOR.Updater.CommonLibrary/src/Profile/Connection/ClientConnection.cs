/*
 * Holds one profile's ordered list of connection settings plus its client flags, and exposes that
 * list by position. Index 0 serves as the default connection and index 1 as the upload connection.
 * The same list backs both the read-only `Connections` view and the `XmlConnections` property that
 * the XML serializer reads and fills. Several getters add a fresh `ConnectionSettings` when the
 * list is empty, so reading them can change `ConnectionSettingsCount`.
 */
namespace BRINENOR.Updater.CommonLibrary.Profile.Connection
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    using BRINENOR.Updater.CommonLibrary.View;

    /// <summary>
    /// The client connection.
    /// </summary>
    [Serializable]
    public class ClientConnection : IDisplayName
    {
        /// <summary>
        /// The profile connection list.
        /// </summary>
        private List<ConnectionSettings> connections;

        /// <summary>
        /// The client Settings.
        /// </summary>
        private ClientSettings clientSettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientConnection"/> class.
        /// </summary>
        public ClientConnection()
        {
            // The list must exist before deserialization, because the serializer fills the
            // getter-only `XmlConnections` by adding to the list it returns.
            this.connections = new List<ConnectionSettings>();
            this.clientSettings = new ClientSettings();
        }

        /// <summary>
        /// Stores the caller's list by reference, so later changes to it show through here. Client
        /// settings stay null until `ClientSetting` first creates defaults. The list is expected to
        /// be non-null, since the other members index it directly.
        /// </summary>
        public ClientConnection(List<ConnectionSettings> connectionSettings)
        {
            this.connections = connectionSettings;
        }

        /// <summary>
        /// Both arguments are kept by reference; a null settings argument is later replaced by
        /// defaults on first read of `ClientSetting`.
        /// </summary>
        public ClientConnection(List<ConnectionSettings> connectionSettings, ClientSettings clientSettings)
        {
            this.connections = connectionSettings;
            this.clientSettings = clientSettings;
        }

        /// <summary>
        /// Gets or sets ProfileName.
        /// </summary>
        [XmlAttribute]
        public virtual string ProfileName { get; set; }

        /// <summary>
        /// Gets or sets ClientSetting.
        /// </summary>
        public virtual ClientSettings ClientSetting
        {
            get
            {
                // Lazy creation covers the constructors that leave client settings null, so
                // callers never get null here.
                if (this.clientSettings == null)
                {
                    this.clientSettings = new ClientSettings();
                }

                return this.clientSettings;
            }

            set
            {
                this.clientSettings = value;
            }
        }

        /// <summary>
        /// Gets Connections.
        /// </summary>
        [XmlIgnore]
        public virtual IEnumerable<ConnectionSettings> Connections
        {
            get
            {
                // This returns the same list instance as `XmlConnections`; only the declared type
                // narrows what callers see.
                return this.connections;
            }
        }

        /// <summary>
        /// Gets XmlConnections.
        /// </summary>
        [XmlArray("Connections")]
        public virtual List<ConnectionSettings> XmlConnections
        {
            get
            {
                // The serializer fills this list in place during deserialization; it is the single
                // field shared with `Connections`.
                return this.connections;
            }
        }

        /// <summary>
        /// Gets DefaultConnectionSettings.
        /// </summary>
        [XmlIgnore]
        public virtual ConnectionSettings DefaultConnectionSettings
        {
            get
            {
                // When the list is empty, one default `ConnectionSettings` is appended first, so
                // this getter never returns null and may grow the list from 0 to 1.
                if (this.connections.Count == 0)
                {
                    this.connections.Add(new ConnectionSettings()); 
                }

                return this.connections[0];
            }
        }

        /// <summary>
        /// Gets GetLocalProfileXmlDownloadConnectionName.
        /// </summary>
        [XmlIgnore]
        public virtual string GetLocalProfileXmlDownloadConnectionName
        {
            get
            {
                if (this.connections.Count == 0)
                {
                    return string.Empty;
                }

                // This takes the first connection flagged `IsLocalConnection`. An empty list, no
                // flagged entry, or a blank name all yield an empty string rather than null.
                ConnectionSettings localConnectionSettings =
                    this.connections.FirstOrDefault(c => c.IsLocalConnection);
                if (localConnectionSettings == null || string.IsNullOrWhiteSpace(localConnectionSettings.ConnectionName))
                {
                    return string.Empty;
                }

                return localConnectionSettings.ConnectionName;
            }
        }

        /// <summary>
        /// Gets or sets UploadConnectionSettings.
        /// </summary>
        [XmlIgnore]
        public virtual ConnectionSettings UploadConnectionSettings
        {
            get
            {
                // With fewer than two entries the default connection doubles as the upload one.
                // For example, with a count of 1 this returns index 0, and with a count of 0 it
                // first appends a default.
                if (this.connections.Count <= 1)
                {
                    if (this.connections.Count == 0)
                    {
                        this.connections.Add(new ConnectionSettings());
                    }

                    return this.connections[0];
                }

                return this.connections[1];
            }

            set
            {
                // With a count of 0, a default is appended and then the value is added, giving a
                // count of 2. With a count of 1, the value is appended. With 2 or more, index 1 is
                // replaced, so the value always ends up at index 1.
                if (this.connections.Count <= 1)
                {
                    if (this.connections.Count == 0)
                    {
                        this.connections.Add(new ConnectionSettings());
                    }

                    this.connections.Add(value);
                }
                else
                {
                    this.connections[1] = value;
                }
            }
        }

        /// <summary>
        /// The reset to default connection setting.
        /// </summary>
        public void ResetToDefaultConnectionSetting()
        {
            if (this.connections.Count > 1)
            {
                // This keeps only index 0; for example, a count of 4 calls `RemoveRange(1, 3)`,
                // and an empty or single-entry list is left unchanged.
                this.connections.RemoveRange(1, this.connections.Count - 1);
            }
        }

        /// <summary>
        /// Gets ConnectionSettingsCount.
        /// </summary>
        [XmlIgnore]
        public virtual int ConnectionSettingsCount
        {
            get
            {
                // This uses LINQ `Count()` on the list, which matches the list's `Count`.
                return this.connections.Count();
            }
        }
    }

}
