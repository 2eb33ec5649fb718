/*
 * Reads and writes registry values through extension methods on RegistryKey, using two styles of
 * access. RepositoryApiKeys and RepositoryValues open a subkey relative to the key object and read
 * through the private helpers. The other methods pass a full path to the static Registry API,
 * built by joining the key's name (for example "HKEY_CURRENT_USER") with a subkey that starts with
 * a backslash. Failures are logged through LogExceptionTrace and replaced by a default: an empty
 * collection, an empty string, null or -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;

namespace BRINENOR.EngineComponents.CommonLibrary
{
    /// <summary>
    /// This library helps with Registry manipulation.
    /// </summary>
    public static class RegistryManager
    {
        /// <summary>
        /// Every caught registry failure is handed to this logger's LogExceptionTrace extension,
        /// which forwards the exception to SharedLogger.
        /// </summary>
        static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Collects the values of the subkeys whose names contain the given pattern
        /// </summary>
        /// <param name="registryKey"></param>
        /// <param name="subKey"></param>
        /// <param name="namePattern"></param>
        /// <returns></returns>
        public static Dictionary<string, Dictionary<string, string>> RepositoryApiKeys(this RegistryKey registryKey, string subKey, string namePattern) 
        {
            // The result maps each matching subkey name to a dictionary of that subkey's values,
            // keyed by lower-cased value name.
            var arguments = new Dictionary<string, Dictionary<string, string>>();

            RegistryKey openedRegistrySubkey = null;
            // OpenSubKey takes a path relative to the key, so a path such as @"\Software\ValroTor"
            // becomes "Software\ValroTor".
            if (subKey.StartsWith(@"\")) //It may or may not start with a backslash
            {
                subKey = subKey.Substring(1);
            }
            try
            {
                openedRegistrySubkey = registryKey.OpenSubKey(subKey);
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }

            // A missing subkey, or one that failed to open, gives an empty dictionary.
            if (openedRegistrySubkey == null) return arguments;
                                  
            var subKeyNames = openedRegistrySubkey.GetSubKeyNames();
            for (int i = 0; i < subKeyNames.Length; i++)
            {
                var subKeyName = subKeyNames[i];
                // The match is a case-insensitive substring test. For example, the pattern "api"
                // matches "MyApiV2", and an empty pattern matches every name.
                if (subKeyName.IndexOf(namePattern, StringComparison.InvariantCultureIgnoreCase) == -1) continue;

                RegistryKey versionSubKey = null;
                try
                {
                    versionSubKey = openedRegistrySubkey.OpenSubKey(subKeyName);                        
                }
                catch (Exception ex)
                {
                    logger.LogExceptionTrace(ex);
                }

                // Subkeys that could not be opened are skipped instead of ending the scan.
                if (versionSubKey == null) continue;

                var innerArguments = new Dictionary<string, string>();
                var valueNames = versionSubKey.GetValueNames();
                for (int j = 0; j < valueNames.Length; j++)
                {
                    var valueName = valueNames[j];
                    // The private GetStringValue returns null for empty or unreadable values, so
                    // an inner entry can hold null. The unnamed default value appears under the
                    // key "".
                    innerArguments.Add(valueName.ToLower(), versionSubKey.GetStringValue(valueName));                    
                }
                arguments.Add(subKeyName, innerArguments);
            }
            return arguments;
        }

        public static List<string> RepositoryValues(this RegistryKey registryKey, string subKey, string namePattern)
        {
            // Collects the string contents of every value under the subkey whose name contains the
            // pattern.
            var names = new List<string>();

            RegistryKey openedRegistrySubkey = null;
            if (subKey.StartsWith(@"\")) //It may or may not start with a backslash
            {
                subKey = subKey.Substring(1);
            }
            try
            {                
                openedRegistrySubkey = registryKey.OpenSubKey(subKey);
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }

            if (openedRegistrySubkey != null)
            {
                var valueNames = openedRegistrySubkey.GetValueNames();
                for (int i = 0; i < valueNames.Length; i++)
                {
                    var valueName = valueNames[i];
                    if (valueName.IndexOf(namePattern, StringComparison.InvariantCultureIgnoreCase) == -1) continue;

                    // Single strings are added only if no entry already equals them ignoring case.
                    // Multi-string values are deduplicated inside GetStringValues before they are
                    // appended. Values of any other kind, such as DWORD or binary, are ignored.
                    switch (openedRegistrySubkey.GetValueKind(valueName))
                    {
                        case RegistryValueKind.String:	
                        case RegistryValueKind.ExpandString:
                            string vn = openedRegistrySubkey.GetStringValue(valueName);
                            if (!names.Contains(vn, StringComparer.OrdinalIgnoreCase))
                            {
                                names.Add(vn);
                            }
                            break;
                        case RegistryValueKind.MultiString:
                            names.AddRange(openedRegistrySubkey.GetStringValues(valueName));
                            break;
                    }
                }
            }
            
            return names;
        }

        /// <summary>
        /// Returns the lower-cased LogLevel value, or "" when the key or value is missing or the
        /// read fails. Unlike LogSettings, this version logs the failure.
        /// </summary>
        public static string GetLogLevel()
        {            
            object logLevel = null;
            try
            {
                logLevel = Registry.GetValue(Registry.CurrentUser + Constants.AddinConfigurationKey, "LogLevel", string.Empty);
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }
            return logLevel != null ? logLevel.ToString().ToLowerInvariant() : string.Empty;
        }

        /// <summary>
        /// registryKey + subkey gives a full path such as
        /// "HKEY_CURRENT_USER\Software\ValroTor\Addin", so subkey must begin with a backslash. Every
        /// failure yields an empty string.
        /// </summary>
        public static string GetRegistryKey(this RegistryKey registryKey, string subkey, string valueName)
        {
            object result = null;
            try
            {
                // Any value kind is turned into text by ToString, so a DWORD 1 comes back as "1".
                result = Registry.GetValue(registryKey + subkey, valueName, string.Empty);
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }
            return result != null ? result.ToString() : string.Empty;
        }

        /// <summary>
        /// Reads from a key that is already open, and returns null when the value is missing, empty
        /// or unreadable.
        /// </summary>
        private static string GetStringValue(this RegistryKey registryKey, string valueName)
        {
            try
            {
                var value = registryKey.GetValue(valueName, null);
                if (value != null && !string.IsNullOrEmpty(value.ToString()))
                {
                    return value.ToString();
                }
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }
            return null;
        }

        public static string GetStringValue(this RegistryKey registryKey, string subkey, string valueName)
        {            
            try
            {
                // This overload uses the full-path form. When the key is missing, GetValue returns
                // null, which leads to the same null result.
                var value = Registry.GetValue(registryKey + subkey, valueName, null);
                if (value != null && !string.IsNullOrEmpty(value.ToString()))
                {
                    return value.ToString();
                }
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }
            return null;
        }

        /// <summary>
        /// The unboxing cast succeeds only for DWORD values. A string "1" or a QWORD throws
        /// InvalidCastException, which is caught, so the method returns -1 as it does for a missing
        /// value. UseRoamingUsers compares the result with 1, so -1 selects the local folder.
        /// </summary>
        public static int GetIntValue(this RegistryKey registryKey, string subkey, string valueName)
        {
            try
            {
                var value = Registry.GetValue(registryKey + subkey, valueName, null);
                if (value != null)
                {
                    return (int)value;
                }
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }
            return -1;
        }

        public static void SetIntValue(this RegistryKey registryKey, string subkey, string valueName, int value)
        {
            try
            {
                // Registry.SetValue creates the key if it is missing. The value is stored as a
                // DWORD so that GetIntValue can read it back. A failure such as denied write
                // access is logged and swallowed.
                Registry.SetValue(registryKey + subkey, valueName, value, RegistryValueKind.DWord);                
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }
        }
        private static List<string> GetStringValues(this RegistryKey registryKey, string valueName)
        {
            //Returns a list of non null, non empty, unique (case insensitive)
            //string values
            var values = new List<string>();
            
            try
            {
                // A missing value falls back to an empty array. A value that is not a multi-string
                // makes the cast throw, and the list is then returned empty.
                var vals = (string[])registryKey.GetValue(valueName, new string[]{});
                foreach (var v in vals)
                {
                    if (!string.IsNullOrEmpty(v) && !values.Contains(v, StringComparer.OrdinalIgnoreCase))
                    {
                        values.Add(v);
                    }
                }                
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }
            return values;            
        }        
    }
}
