/*
 * Reads a registry value by full key name and converts it to T. Missing or empty values fall back
 * to a default, and every failure is turned into an ApplicationException.
 */
namespace BRINENOR.Updater.CommonLibrary.Profile
{
    using System;
    using Microsoft.Win32;
    using BRINENOR.Updater.CommonLibrary.Logging;

    public class RegistryReader
    {
        internal static T ReturnApplicationRegistrySetting<T>(string keyName, string valueName)
        {
            return ReturnApplicationRegistrySetting<T>(keyName, valueName, default(T));
        }

        internal static T ReturnApplicationRegistrySetting<T>(
            string keyName,
            string valueName,
            T defaultValue)
        {
            try
            {
                object objValue = null;
                // Registry.GetValue returns defaultValue when the value is absent from an existing
                // key.
                objValue = Registry.GetValue(keyName, valueName, defaultValue);

                // A missing key gives defaultValue too.
                if (objValue == null)
                {
                    return defaultValue;
                }
                else
                {
                    // An empty value is replaced by defaultValue, which then goes through the same
                    // string conversion, e.g. an empty string with T int and default 5 yields 5.
                    if (string.IsNullOrEmpty(objValue.ToString()))
                    {
                        if (defaultValue == null)
                        {
                            return defaultValue;
                        }

                        objValue = defaultValue;
                    }

                    // Double quotes are stripped before conversion, so a stored "42" converts to
                    // 42 for T int.
                    var stringValue = objValue.ToString().Replace("\"", string.Empty);

                    return (T)Convert.ChangeType(stringValue, typeof(T));
                }
            }
            catch (Exception ex)
            {
                // Conversion failures end up here as well and are logged before being wrapped.
                SharedLogger.Instance.WriteError(ex);
                throw new ApplicationException("The application ValroTor FileUpdater is not properly installed. Please reinstall.", ex);
            }
        }
    }

}
