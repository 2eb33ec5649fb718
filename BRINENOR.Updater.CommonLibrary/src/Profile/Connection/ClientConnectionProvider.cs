/*
 * Collects client connection settings from several sources and merges them into one connection.
 * GetConnection calls LoadConnections, which tries these sources in order: the registry subkeys
 * listed by ConnectionLocations, the common profile files, and then the registry values that hold
 * a file path. Each connection found is added to a single list and logged along with its source.
 * The default registry locations are read only when all of those gave nothing.
 * ClientConnectionHelper.MergeConnections turns the list into the result.
 */
using System.Collections.Generic;
using BRINENOR.Updater.CommonLibrary.Encryption;

namespace BRINENOR.Updater.CommonLibrary.Profile.Connection
{
    public class ClientConnectionProvider
    {
        ConnectionLocations connectionLocations;

        public ClientConnectionProvider()
        {
            connectionLocations = new ConnectionLocations();
        }

        public ClientConnection GetConnection()
        { 
            var connections = LoadConnections();
            // No source yielded a connection, so callers get null instead of a merge result.
            if (connections.Count == 0) return null;
            return ClientConnectionHelper.MergeConnections(connections); 
        }

        /// <summary>
        /// Returns an empty list, never null, when nothing loads.
        /// </summary>
        List<ClientConnection> LoadConnections()
        {
            var connections = new List<ClientConnection>();
            Microsoft.Win32.RegistryKey registryKey;
            ClientConnection connection;

            //Load from registry sub key location
            foreach (var regKeyValue in connectionLocations.RegistryKeyLocations)
            {
                // OpenSubKey with one argument opens the key read-only and returns null when the
                // subkey is absent, hence the null check below.
                registryKey = regKeyValue.Key.OpenSubKey(regKeyValue.Value);

                try
                {
                    if (registryKey != null)
                    {
                        connection = ClientConnectionHelper.LoadMultipleClientConnectionFromRegistry(registryKey);

                        if (connection != null)
                        {
                            connections.Add(connection);
                            ClientConnectionHelper.LogConnectionLoadInfo(registryKey.Name, connection);
                        }
                    }
                }
                finally
                {
                    // Disposed in finally so the key handle is released even if loading or logging
                    // throws.
                    if (registryKey != null) registryKey.Dispose();
                }
            }

            //Load from common profile locations
            ClientConnection comConnection;
            foreach (var locationPath in connectionLocations.CommonLocationsFileList)
            {
                comConnection = ClientConnectionHelper.LoadClientConnection(locationPath);

                if (comConnection != null)
                {
                    connections.Add(comConnection);
                    ClientConnectionHelper.LogConnectionLoadInfo(locationPath, comConnection);
                }
            }
        
            //Load from registry path location
            string regPath;
            string filePath;
            ClientConnection pathConnection;
            foreach (var regKeyValue in connectionLocations.RegistryPathLocations)
            {
                regPath = RegistryReader.ReturnApplicationRegistrySetting(
                    regKeyValue.Key, 
                    regKeyValue.Value, 
                    string.Empty);
                // An empty or null path falls back to DefaultLocation. When several of these
                // values are empty, the same default file is loaded and added once per value.
                filePath = string.IsNullOrEmpty(regPath) 
                    ? connectionLocations.DefaultLocation 
                    : regPath;

                pathConnection = ClientConnectionHelper.LoadClientConnection(filePath);

                if (pathConnection != null)
                {
                    connections.Add(pathConnection);
                    ClientConnectionHelper.LogConnectionLoadInfo(filePath, pathConnection);
                }
            }

            //Load default from the default registry locations
            if (connections.Count == 0)
            {
                string regValueName;
                ClientConnection regConnection;
                // Last resort, reached only when every earlier source came up empty.
                foreach (var regKeyName in connectionLocations.DefaultRegistryLocations)
                {
                    // Builds the full value path from the hive name and subkey; for example,
                    // HKEY_CURRENT_USER with subkey SOFTWARE\X gives HKEY_CURRENT_USER\SOFTWARE\X.
                    regValueName = regKeyName.Key.Name + @"\" + regKeyName.Value;
                    regConnection = ClientConnectionHelper.LoadClientConnectionFromRegistry(regValueName);

                    if (regConnection != null)
                    {
                        connections.Add(regConnection);
                        ClientConnectionHelper.LogConnectionLoadInfo(regValueName, regConnection);
                        // Stops at the first default location that loads, so at most one default
                        // connection is added.
                        break;
                    }
                }
            }

            return connections;
        }
    }
}
