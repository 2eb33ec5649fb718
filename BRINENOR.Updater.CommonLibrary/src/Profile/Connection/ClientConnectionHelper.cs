/*
 * Loads, saves and assembles `ClientConnection` objects from three sources. One source is an XML
 * file of many profiles under local application data. Another is per-profile connection files in a
 * profile's settings folder. The last is registry keys holding single or multiple connections.
 * User names and passwords are encrypted just before XML serialization and decrypted right after
 * deserialization, so objects in memory hold plain values. The registry readers also decrypt the
 * stored credentials and apply defaults for absent values. Merge helpers join connection lists,
 * and a log helper records where each connection came from.
 */
using System;
using BRINENOR.Updater.CommonLibrary.Encryption;
using BRINENOR.Updater.CommonLibrary.Logging;
using BRINENOR.Updater.CommonLibrary.Profile.Events;
using BRINENOR.Updater.CommonLibrary.Util;
using Microsoft.Win32;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using BRINENOR.Updater.CommonLibrary.Profile.RegistryManager;


namespace BRINENOR.Updater.CommonLibrary.Profile.Connection
{
    public class ClientConnectionHelper
    {
        /// <summary>
        /// These are the registry value names read by the registry loaders below, each looked up
        /// under the connection's key.
        /// </summary>
        private  const string HostNameKeyValue = "SOURCEHOSTNAME";
        private const string UrlKeyValue = "SOURCEURL";
        private const string UseLocalConnectionValue = "USELOCALCONNECTION";
        private const string PortKeyValue = "SOURCEPORT";
        private const string TimeoutKeyValue = "SOURCETIMEOUT";
        private const string PassiveConnectionKeyValue = "SOURCEPASSIVECONNECTION";
        private const string UserNameKeyValue = "SOURCEUSERNAME";
        private const string PasswordKeyValue = "SOURCEPASSWORD";
        private const string RunOnceKeyValue = "RUNONCE";
        private const string ProcValidationValue = "PROCVALIDATION";
        private const string EncryptedValue = "ENCRYPTED";
        private const string ProxyTypeValue = "ProxyType";
        private const string ProxyServerValue = "ProxyServer";
        private const string ProxyPortValue = "ProxyPort";
        private const string ProxyUserValue = "ProxyUser";
        private const string ProxyPasswordValue = "ProxyPassword";
        private const string ConnectionTypeValue = "CONNECTIONTYPE";
        private  const string MULTIPLECONNECTION = "MULTIPLECONNECTION";
        private const string profileConnectionFileName = "profileConnections.xml";
        private const string profileConnectionFolder = @"ValroTor\QUAROTIA\settings";
        /// <summary>
        /// The path is built once when the type initializes and is shared by the multi-profile save
        /// and load methods.
        /// </summary>
        private static string profileConnectionFullPath =
            SDHelper.PathCombine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), profileConnectionFolder, profileConnectionFileName);

        /// <summary>
        /// Encryption rewrites `UserName` and `Password` on the caller's own `ConnectionSettings`
        /// objects. After this call, those objects hold encrypted values, not plain text.
        /// </summary>
        public static void SaveMultipleProfileConnections(List<ClientConnection> clientConnections)
        {
            //encrypt the username and password
            clientConnections.ForEach(clientConn=>EncryptUserData(clientConn));

            var xmlSerializer = new XmlSerializer(typeof(List<ClientConnection>));
            StreamWriter objStreamWriter = null;
            try
            {

                //make sure it exists
                string settingsFolder = SDHelper.PathCombine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), profileConnectionFolder);
                if (!Directory.Exists(settingsFolder))
                    Directory.CreateDirectory(settingsFolder);

                // Opening the `StreamWriter` on a path replaces any existing file with the new
                // serialized list.
                objStreamWriter = new StreamWriter(profileConnectionFullPath);
                xmlSerializer.Serialize(objStreamWriter, clientConnections);
            }
            finally
            {
                // The writer is closed even when serialization throws, so the file handle is not
                // left open.
                if (objStreamWriter != null) objStreamWriter.Close();
            }
        }

        /// <summary>
        /// A missing file gives an empty list rather than an error. Any read, deserialize or
        /// decrypt failure is logged and rethrown as a plain `Exception` naming the file, without
        /// the original exception attached.
        /// </summary>
        public static List<ClientConnection> LoadMultipleProfileConnections()
        {
            List<ClientConnection> clientConnections=new List<ClientConnection>();
            if (!File.Exists(profileConnectionFullPath))
                return clientConnections;

            var xmlSerializer = new XmlSerializer(typeof(List<ClientConnection>));
            StreamReader objStreamReader = null;
            try
            {
                objStreamReader = new StreamReader(profileConnectionFullPath);
                clientConnections = (List<ClientConnection>)xmlSerializer.Deserialize(objStreamReader);
                // Decryption runs after deserialization, so the returned objects carry plain
                // credentials.
                clientConnections.ForEach(clientConn => DecryptUserData(clientConn));
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
                throw new Exception(string.Format("Error reading file {0}", profileConnectionFullPath));
            }
            finally
            {
                if (objStreamReader != null) 
                    objStreamReader.Close();
            }

            return clientConnections;
        }

        /// <summary>
        /// The merge local and online connections.
        /// </summary>
        /// <param name="di">
        /// The di.
        /// </param>
        /// <param name="connectionSettings">
        /// The connection settings.
        /// </param>
        /// <returns>
        /// The <see cref="ClientConnection"/>.
        /// </returns>
        public static ClientConnection MergeLocalAndOnlineConnections(DirectoryInfo di, ConnectionSettings connectionSettings)
        {
            // This delegates using the directory's full path as the profile path.
            return MergeLocalAndOnlineConnections(di.FullName, connectionSettings);   
        }

        /// <summary>
        /// Connections from each file that `ConnectionLocations` lists under `profilePath\settings`
        /// are appended in file order, and files that load as null are skipped. The passed settings
        /// go last. For example, with files holding 1 and 2 connections, the result has 4 entries
        /// and the passed one at index 3; with no files it is index 0, so default and upload
        /// coincide. Client settings are left to lazy defaults.
        /// </summary>
        public static ClientConnection MergeLocalAndOnlineConnections(string profilePath, ConnectionSettings connectionSettings)
        {
            List<ConnectionSettings> connections = new List<ConnectionSettings>();
            var connFiles = ConnectionLocations.GetFileList(SDHelper.PathCombine(profilePath, "settings"));
            foreach (var file in connFiles)
            {
                ClientConnection loadedConnections = ClientConnectionHelper.LoadClientConnection(file);
                if (loadedConnections != null)
                    connections.AddRange(loadedConnections.Connections.ToList());
            }

            //add connection Settings to the end of the list.
            connections.Add(connectionSettings);

            var clientConn = new ClientConnection(connections);

            return clientConn;
        }

        public static ClientConnection LoadClientConnection(string path)
        {
            ClientConnection clientConnection = null;
            // A null or empty path, or a file that does not exist, returns null instead of
            // throwing.
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;


            var xmlSerializer = new XmlSerializer(typeof(ClientConnection));
            StreamReader objStreamReader = null;
            try
            {
                objStreamReader = new StreamReader(path);

                // The deserialized credentials are still encrypted at this point;
                // `DecryptUserData` turns them back into plain values before returning.
                clientConnection = (ClientConnection)xmlSerializer.Deserialize(objStreamReader);
                DecryptUserData(clientConnection);
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
                // As in the multi-profile loader, the original exception is only logged, and
                // callers see a generic exception carrying the path.
                throw new Exception(string.Format("Error reading file {0}", path));
            }
            finally
            {
                if (objStreamReader != null) objStreamReader.Close();
            }

            return clientConnection;
        }

        public static void DecryptUserData(ClientConnection clientConnection)
        {
            // Decryption changes the settings objects in place, and empty or null credentials are
            // left untouched.
            if (clientConnection == null || clientConnection.Connections == null)
                return;

            foreach (var conn in clientConnection.Connections)
            {
                if (!string.IsNullOrEmpty(conn.UserName))
                    conn.UserName = Encryption.Compressor.Default.EncryptionEngine.DecryptString(conn.UserName);
                if (!string.IsNullOrEmpty(conn.Password))
                    conn.Password = Encryption.Compressor.Default.EncryptionEngine.DecryptString(conn.Password);
            }
        }

        public static void EncryptUserData(ClientConnection clientConnection)
        {
            // This mirrors `DecryptUserData`: fields are replaced in place, and empty user names
            // or passwords are not passed to the engine.
            if (clientConnection == null || clientConnection.Connections == null)
                return;

            foreach (var conn in clientConnection.Connections)
            {
                //encrypt
                if (!string.IsNullOrEmpty(conn.UserName))
                    conn.UserName = Encryption.Compressor.Default.EncryptionEngine.EncryptString(conn.UserName);
                if (!string.IsNullOrEmpty(conn.Password))
                    conn.Password = Encryption.Compressor.Default.EncryptionEngine.EncryptString(conn.Password);
            }
        }




        /// <summary>
        /// The merge connections.
        /// </summary>
        /// <param name="clientConnections">
        /// The client connections.
        /// </param>
        /// <returns>
        /// The <see cref="ClientConnection"/>.
        /// </returns>
        public static ClientConnection MergeConnections(List<ClientConnection> clientConnections)
        {
            // locate the distinct connections
            var connectionSettings = clientConnections.SelectMany(selector => selector.Connections).Distinct();

            // create a merged client connection and 
            // use the first clientsetting in the list.
            ClientSettings clientSettings = clientConnections.First().ClientSetting;
            // `Distinct` uses `ConnectionSettings.Equals`/`GetHashCode`, so entries that match on
            // URI, name, type, `Encrypted`, password, source, base path and host name collapse
            // into the first one, in input order. `ToList` runs the deferred query here. The input
            // must be non-empty, since `First` throws otherwise, and the result shares the first
            // item's `ClientSettings` instance.
            ClientConnection connection = new ClientConnection(connectionSettings.ToList(), clientSettings);
            
            return connection;
        }

        /// <summary>
        /// Logs the connection loaded information
        /// Use them together with Merge methods when using a desired location.
        /// </summary>
        /// <param name="location"></param>
        /// <param name="clientConn"></param>
        public static void LogConnectionLoadInfo(string location, ClientConnection clientConn)
        {
            // One info line is written per connection, using the display name, which falls back to
            // the URI when the name is empty.
            foreach (var cnn in clientConn.Connections)
            {
                Logging.SharedLogger.Instance.WriteInfo(string.Format("Connection {0} loaded from {1} ", cnn.ConnectionDisplayName, location));
            }
        }


        /// <summary>
        /// This returns null when the key has no URL value; otherwise it builds a one-entry
        /// connection whose client flags come from the same key.
        /// </summary>
        internal static ClientConnection LoadClientConnectionFromRegistry(string keyName)
        {
            var connectionSettings = new List<ConnectionSettings>();
            var settings = GetConnectionSettingFromRegistry(keyName);
            if (settings == null)
                return null;//Connection setting cannot be null

            var clientSettings = GetClientConnectionSettingsFromRegistry(keyName);

            connectionSettings.Add(settings);

            return new ClientConnection(connectionSettings, clientSettings);
        }

        internal static ClientConnection LoadMultipleClientConnectionFromRegistry(RegistryKey multipleConnectionRegistryKey)
        {
            // Null is returned when the key has no subkeys. Each subkey is one connection
            // candidate, read through its full key name.
            var subKeys = multipleConnectionRegistryKey.GetSubKeyNames();
            if (subKeys == null || subKeys.Count() == 0)
                return null;

            var connectionSettings = new List<ConnectionSettings>();
            foreach (var subKeyName in subKeys)
            {
                // Subkeys are opened read-only because they are only read.
                using (var subBaseKey = multipleConnectionRegistryKey.OpenSubKey(subKeyName, false)) //always false
                {
                    var settings = GetConnectionSettingFromRegistry(subBaseKey.Name);
                    // Subkeys without a URL value yield null and are skipped, so the result may
                    // hold fewer connections than there are subkeys.
                    if (settings != null)
                        connectionSettings.Add(settings);
                }
            }

            if (connectionSettings.Count > 0)
            {            
                // Client flags come from the parent key, not from any subkey. If no subkey gave a
                // connection, the method returns null.
                var clientSettings = GetClientConnectionSettingsFromRegistry(multipleConnectionRegistryKey.Name);
            
                return new ClientConnection(connectionSettings, clientSettings);
            }
            return null;
        }

        private static ClientSettings GetClientConnectionSettingsFromRegistry(string keyName)
        {
            // Both flags default to false when their registry values are absent.
            var clientSettings = new ClientSettings
            {
                RunOnce = RegistryReader.ReturnApplicationRegistrySetting(keyName, RunOnceKeyValue, false),
                ProcessValidationEnabled = RegistryReader.ReturnApplicationRegistrySetting(keyName, ProcValidationValue, false)
            };

            return clientSettings;
        }

        private static ConnectionSettings GetConnectionSettingFromRegistry(string keyName)
        {
            // A URL value is required; without it the key is not treated as a connection.
            if (string.IsNullOrEmpty(RegistryReader.ReturnApplicationRegistrySetting<string>(keyName, UrlKeyValue)))
                return null;//Connection setting cannot be null as url needs to exist

            // `Path.GetFileName` takes the last backslash segment of the key name. For example, a
            // key ending in `\Conn1` gives the name `Conn1`. Absent values default to a timeout of
            // 6, passive mode on, not encrypted and `Standard` type; `KeepConnectionAlive` is
            // always set true. Setting `UriString` builds a `Uri`, which throws for a malformed
            // URL.
            var connectionSettings = new ConnectionSettings
            {
                ConnectionName = Path.GetFileName(keyName), 
                UseLocalConnection = RegistryReader.ReturnApplicationRegistrySetting(keyName, UseLocalConnectionValue, false),
                UriString = RegistryReader.ReturnApplicationRegistrySetting<string>(keyName, UrlKeyValue),
                SourceHostName = RegistryReader.ReturnApplicationRegistrySetting(keyName, HostNameKeyValue, string.Empty),
                Timeout = RegistryReader.ReturnApplicationRegistrySetting(keyName,TimeoutKeyValue, 6),
                UsePassiveConnection = RegistryReader.ReturnApplicationRegistrySetting(keyName,PassiveConnectionKeyValue, true),
                KeepConnectionAlive = true, 
                Encrypted = RegistryReader.ReturnApplicationRegistrySetting(keyName,EncryptedValue, false),
                ConnectionType = (ConnectionType)RegistryReader.ReturnApplicationRegistrySetting(keyName,ConnectionTypeValue, Convert.ToInt32(ConnectionType.Standard)),
                UserName = Compressor.Default.EncryptionEngine.DecryptString(RegistryReader.ReturnApplicationRegistrySetting(keyName, UserNameKeyValue, string.Empty)),
                Password = Compressor.Default.EncryptionEngine.DecryptString(RegistryReader.ReturnApplicationRegistrySetting(keyName, PasswordKeyValue, string.Empty))
            };

            // -1 marks an absent port value; leaving `SourcePort` unset lets its getter fall back
            // to the port in the source URI.
            int port = RegistryReader.ReturnApplicationRegistrySetting(keyName,PortKeyValue, -1);
            if(port!=-1)
                connectionSettings.SourcePort = port;

            // Proxy values default to mode 0, empty server and credentials, and port 80 when
            // absent; the proxy user and password are decrypted like the connection's.
            var proxySettings = new ProxySettings
            {
                Type = (ProxyMode)RegistryReader.ReturnApplicationRegistrySetting(keyName,ProxyTypeValue, 0),
                UserName = Compressor.Default.EncryptionEngine.DecryptString(RegistryReader.ReturnApplicationRegistrySetting(keyName, ProxyUserValue, string.Empty)),
                Password = Compressor.Default.EncryptionEngine.DecryptString(RegistryReader.ReturnApplicationRegistrySetting(keyName, ProxyPasswordValue, string.Empty)),
                Server = RegistryReader.ReturnApplicationRegistrySetting(keyName,ProxyServerValue, string.Empty),
                Port = RegistryReader.ReturnApplicationRegistrySetting(keyName,ProxyPortValue, 80)
            };

            connectionSettings.Proxy = proxySettings;

            return connectionSettings;
        }
    }
}
