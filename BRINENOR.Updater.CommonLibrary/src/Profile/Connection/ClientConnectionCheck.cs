using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.IO;

namespace BRINENOR.Updater.CommonLibrary.Profile.Connection
{
    public class ClientConnectionCheck
    {
        /// <summary>
        /// True only when the file exists and also loads as a client connection; a file that exists
        /// but fails to load counts as absent.
        /// </summary>
        public bool ConnectionExists(string path)
        {
            return File.Exists(path) && ClientConnectionHelper.LoadClientConnection(path) != null;
        }

        /// <summary>
        /// Reads the registry value holding a client connection path.
        /// It returns true if the value exists and a client connection can be loaded from that path, or from the default path when the value is empty.
        /// </summary>
        public bool ConnectionRegPathNameExists(KeyValuePair<string, string> regKeyValuePair, string defaultPath)
        {
            var defaultObj = new object();
            
            // Registry.GetValue returns null when the key is missing, and the supplied default
            // when only the value name is missing. The fresh sentinel object keeps that second
            // case apart from any stored data.
            var pathObj = Registry.GetValue(
                regKeyValuePair.Key,
                regKeyValuePair.Value,
                defaultObj);

            if (pathObj == null) return false;
            if (pathObj.Equals(defaultObj)) return false;
            
            var pathString = Convert.ToString(pathObj);
            
            // An empty stored value means the default path is checked instead.
            if (string.IsNullOrEmpty(pathString)) {
                return ConnectionExists(defaultPath);
            } else return ConnectionExists(pathString);
        }

        /// <summary>
        /// Reads the RegistryKey name and tries to open it. 
        /// It returns true if the key was read successfully and it has at least one subkey. On other cases it returns false.
        /// </summary>
        public bool ConnectionRegKeyExists(KeyValuePair<RegistryKey, string> regKeySubKey)
        {
            var regKey = regKeySubKey.Key.OpenSubKey(
                regKeySubKey.Value,
                false);

            if (regKey == null) return false;
            return regKey.SubKeyCount > 0;
        }
    }
}
