namespace BRINENOR.Updater.CommonLibrary.Profile
{
    using System;

    /// <summary>
    /// This class defines all paramters to configure a proxy to download from
    /// </summary>
    [Serializable]
    public class ProxySettings
    {
        /// <summary>
        /// New settings start with no proxy; the other values keep their type defaults, null
        /// strings and port 0.
        /// </summary>
        public ProxySettings()
        {
            this.Type = ProxyMode.proxyNone;
        }

        /// <summary>
        /// Copys setting from a given ProxySettings
        /// </summary>
        /// <param name="settings">The setting to copy from</param>
        public ProxySettings(ProxySettings settings)
        {
            // Copies all five values; a null argument throws.
            Type = settings.Type;
            Server = settings.Server;
            Port = settings.Port;
            UserName = settings.UserName;
            Password = settings.Password;
        }

        /// <summary>
        /// Gets or sets the type of the proxy
        /// </summary>
        public ProxyMode Type { get; set; }

        /// <summary>
        /// Gets or sets the server
        /// </summary>
        public string Server { get; set; }

        /// <summary>
        /// Gets or sets the port
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Gets or sets the name of the user
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password
        /// </summary>
        public string Password { get; set; }

        public override string ToString()
        {
            // The password is left out of this text, and null Server or UserName print as empty.
            return string.Format("Type: {0}, Server: {1}, Port: {2}, UserName: {3}", Type.ToString(), Server, Port.ToString(), UserName);
        }
    }
}
