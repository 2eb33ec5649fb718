namespace BRINENOR.Updater.CommonLibrary.Profile.Connection
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Serialized to XML through UriString, which is written as the "Source" attribute. Properties
    /// marked XmlIgnore and get-only properties are not stored, so SourceHostName and SourcePort do
    /// not survive a file round trip.
    /// </summary>
    [Serializable]
    public class ConnectionSettings : IEquatable<ConnectionSettings>, ITransferParam
    {
        public const string DefaultSource = "file://";
        public const int DefaultTimeout = 20;
        public const bool DefaultKeepConnectionAlive = true;
        public const bool DefaultUsePassiveConnection = true;
        private string sourceHostName = "";
        /// <summary>
        /// -1 means "not set". The SourcePort getter then falls back to the port in the URI.
        /// </summary>
        private int sourcePort = -1;

        #region Constructors and Destructors
        public ConnectionSettings()
        {
            this.Source = new Uri(DefaultSource);
            this.UsePassiveConnection = DefaultUsePassiveConnection;
            this.KeepConnectionAlive = DefaultKeepConnectionAlive;
            this.Timeout = DefaultTimeout;
            this.Proxy = new ProxySettings();
            this.ConnectionType = ConnectionType.Standard;
        }
        #endregion

        /// <summary>
        /// Gets or sets UriString.
        /// </summary>
        [XmlAttribute("Source")]
        public string UriString
        {
            get
            {
                return this.Source != null ? this.Source.ToString() : null;
            }

            set
            {
                // Cleared first, so null leaves Source empty. A malformed string throws
                // UriFormatException after Source has been cleared, and also during XML
                // deserialization.
                this.Source = null;
                if (value != null)
                {
                    this.Source = new Uri(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets ConnectionName.
        /// </summary>
        [XmlAttribute]
        public string ConnectionName { get; set; }

        /// <summary>
        /// Gets ConnectionDisplayName.
        /// </summary>
        [XmlIgnore]
        public string ConnectionDisplayName
        {
            get
            {
                // Falls back to the URL, then to an empty string, so the result is never null.
                return !string.IsNullOrEmpty(this.ConnectionName) ? this.ConnectionName : (this.UriString ?? string.Empty);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether UseLocalConnection.
        /// </summary>
        [XmlAttribute]
        public bool UseLocalConnection { get; set; }

        /// <summary>
        /// Gets or sets SourceHostName.
        /// </summary>
        [XmlIgnore]
        public string SourceHostName
        {
            get
            {
                return
                    string.IsNullOrEmpty(this.sourceHostName) 
                    ? (this.Source != null ? this.Source.GetLeftPart(UriPartial.Authority) : null):
                    this.sourceHostName;
            }

            set
            {
                this.sourceHostName = value;
            }
        }

        /// <summary>
        /// Gets or sets SourcePort.
        /// </summary>
        [XmlIgnore]
        public int SourcePort
        {
            get
            {
                return (this.sourcePort == -1) && (this.Source != null) 
                        ? this.Source.Port 
                        : this.sourcePort;
            }

            set
            {
                this.sourcePort = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the connection is secure. ie) https or ftps
        /// </summary>
        [XmlIgnore]
        public bool SourceSecureConnection
        {
            get
            {
                return GetSourceSecureFromSourceURL(UriString);
            }
        }

        /// <summary>
        /// Gets SourceURL.
        /// </summary>
        [XmlIgnore]
        public string SourceURL
        {
            get
            {
                return UriString;
            }
        }

        /// <summary>
        /// Gets SourceType.
        /// </summary>
        public string SourceType 
        {
            get
            {
                return GetSourceTypeFromSourceURL(UriString);
            } 
        }

        /// <summary>
        /// Gets the source base path.
        /// </summary>
        public string SourceBasePath
        {
            get
            {
                // A null URI yields just "files".
                return System.IO.Path.Combine(UriString != null ? UriString : string.Empty, "files");
            }
        }

        /// <summary>
        /// Gets or sets Source.
        /// </summary>
        [XmlIgnore]
        public Uri Source { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsLocalConnection.
        /// </summary>
        [XmlAttribute]
        public bool IsLocalConnection { get; set; }

        /// <summary>
        /// Gets or sets UserName.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets Password.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets Timeout.
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether UsePassiveConnection.
        /// </summary>
        public bool UsePassiveConnection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether KeepConnectionAlive.
        /// </summary>
        public bool KeepConnectionAlive { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Encrypted.
        /// </summary>
        public bool Encrypted { get; set; }

        /// <summary>
        /// Gets or sets Proxy.
        /// </summary>
        public ProxySettings Proxy { get; set; }

        /// <summary>
        /// Gets or sets ConnectionType.
        /// </summary>
        public ConnectionType ConnectionType { get; set; }

        public override string ToString()
        {
            // UserName is included but Password is not, so this output can be logged.
            return string.Format("ConnectionName: {0} Source: {1}, UserName: {2}, ConnectionType: {3}", ConnectionDisplayName, UriString, UserName, this.ConnectionType.ToString());
        }

        /// <summary>
        /// Gets a value indicating whether IsSourceTypeFtp.
        /// </summary>
        [XmlIgnore]
        public bool IsSourceTypeFtp
        {
            get
            {
                // SourceType never returns null, so no null check is needed here.
                return SourceType.ToUpper() == "FTP" || SourceType.ToUpper() == "FTPS";
            }
        }


        /// <summary>
        /// The get source type from source url.
        /// </summary>
        /// <param name="sourceURL">
        /// The source url.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        private string GetSourceTypeFromSourceURL(string sourceURL)
        {
            if (string.IsNullOrEmpty(sourceURL))
            {
                return "Network";
            }

            if (sourceURL.ToUpper().StartsWith("HTTPS://"))
            {
                return "HTTPS";
            }          

            if (sourceURL.ToUpper().StartsWith("HTTP://"))
            {
                return "HTTP";
            }

            if (sourceURL.ToUpper().StartsWith("FTPS://"))
            {
                return "FTPS";
            }
                
            if (sourceURL.ToUpper().StartsWith("FTP://"))
            {
                return "FTP";
            }

            return "Network"; //Default value--if unrecognized
        }



        /// <summary>
        /// The get source secure from source ur.
        /// </summary>
        /// <param name="sourceURL">
        /// The source url.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private static bool GetSourceSecureFromSourceURL(string sourceURL)
        {
            if (string.IsNullOrEmpty(sourceURL))
            {
                return false;
            }

            if (sourceURL.ToUpper().StartsWith("HTTPS://"))
            {
                return true;
            }          

            if (sourceURL.ToUpper().StartsWith("FTPS://"))
            {
                return true;
            }

            return false; //Default value--if unrecognized
        }

        #region Overrides of Object

        /// <summary>
        /// The equals.
        /// </summary>
        /// <param name="other">
        /// The other.
        /// </param>
        public bool Equals(ConnectionSettings other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (ReferenceEquals(null, other))
            {
                return false;
            }

            // Compares URI, name, type, Encrypted, Password, Source, base path and host name.
            // UserName, port, timeout, proxy and the boolean flags other than Encrypted are
            // ignored. MergeConnections uses this equality to drop duplicates.
            return string.Equals(this.UriString, other.UriString) && string.Equals(this.ConnectionName, other.ConnectionName) && this.ConnectionType == other.ConnectionType && this.Encrypted == other.Encrypted && this.Password == other.Password && Equals(this.Source, other.Source) && string.Equals(this.SourceBasePath, other.SourceBasePath) && string.Equals(this.SourceHostName, other.SourceHostName);
        }

        /// <summary>
        /// The equals.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as ConnectionSettings);
        }

        /// <summary>
        /// The get hash code.
        /// </summary>
        public override int GetHashCode()
        {
            // Must hash exactly the fields Equals compares, or Distinct and hash sets will miss
            // matches. The fields are mutable, so changing one after the object is placed in a
            // hash-based collection breaks lookups.
            int uriStringHashCode = this.UriString != null ? this.UriString.GetHashCode() : 0;
            int connectionNameHashCode = this.ConnectionName != null ? this.ConnectionName.GetHashCode() : 0;
            int connectionTypeHashCode = this.ConnectionType.GetHashCode();
            int encryptedHashCode = this.Encrypted.GetHashCode();
            int passwordHashCode = this.Password != null ? this.Password.GetHashCode() : 0;
            int sourceHashCode = this.Source != null ? this.Source.GetHashCode() : 0;
            int sourceBasePathHashCode = this.SourceBasePath != null ? this.SourceBasePath.GetHashCode() : 0;
            int sourceHostNameHashCode = this.SourceHostName != null ? this.SourceHostName.GetHashCode() : 0;

            return uriStringHashCode ^ connectionNameHashCode ^ connectionTypeHashCode ^ encryptedHashCode ^ passwordHashCode ^ sourceHashCode ^ sourceBasePathHashCode ^ sourceHostNameHashCode;
        }
        #endregion
    }
}
