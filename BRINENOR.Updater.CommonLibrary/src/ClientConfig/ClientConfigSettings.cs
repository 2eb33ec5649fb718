/*
 * Reads client scheduling options from the registry, checking each entry of
 * RegistryLocations.DefaultRegistryLocations in turn and using a built-in default when none gives
 * a usable value. UpdateFrequency and the two wait bounds are read once per instance and cached in
 * nullable fields, while ShowFueUiLimit is read again on every access. WaitBeforeStarting draws a
 * new random value between the cached bounds each time it is read.
 */
namespace BRINENOR.Updater.CommonLibrary.ClientConfig
{
    using Microsoft.Win32;
    using BRINENOR.Updater.CommonLibrary.Profile;
    using BRINENOR.Updater.CommonLibrary.Profile.Base;
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Client look up Config read from the registry.
    /// </summary>
    public class ClientConfigSettings
    {
        #region [Constants]

        /// <summary>
        /// Defaults are 86400 seconds between updates, a one-second wait for both bounds, and -1
        /// for the UI limit.
        /// </summary>
        const int DEFAULT_UpdateIntervalInSeconds = 86400;
        const int DEFAULT_WaitBeforeStartingInSeconds = 1;
        const int DEFAULT_ShowFueUiLimit = -1;

        const string UpdateFrequencyKeyName = "UPDATEFREQUENCY";
        const string WaitBeforeStartingKeyNameMIN = "WAITBEFORESTARTINGMIN";
        const string WaitBeforeStartingKeyNameMAX = "WAITBEFORESTARTINGMAX";
        const string ShowFueUiLimitKeyName = "SHOWFUEUILIMIT";

        #endregion

        #region [PrivateFields]

        private Nullable<int> _updateFrequency = null;
        private Nullable<int> _waitBeforeStartingMIN = null;
        private Nullable<int> _waitBeforeStartingMAX = null;

        private RegistryLocations _registryLocations = new RegistryLocations();

        #endregion [PrivateFields]

        #region [Properties]

        public int UpdateFrequency 
        {
            get
            {
                if (!_updateFrequency.HasValue) 
                {
                    _updateFrequency = _GetUpdateFrequencyFromRegistry();
                }

                return _updateFrequency.Value;
            }
        }

        /// <summary>
        /// Random.Next excludes the upper bound, so a minimum of 10 and a maximum of 20 give 10 to
        /// 19, and with both defaults at 1 the result is always 1. Random.Next throws
        /// ArgumentOutOfRangeException when the stored minimum exceeds the maximum.
        /// </summary>
        public int WaitBeforeStarting 
        { 
            get
            {
                Random numBetweenMinandMax = new Random();
                return numBetweenMinandMax.Next(WaitBeforeStartingMIN, WaitBeforeStartingMAX);
            }
        }

        public int ShowFueUiLimit 
        {
            get
            {
                return _GetShowFueUiLimitFromRegistry();
            }
        }

        #endregion

        #region [Private/Protected Methods]

        private int _GetUpdateFrequencyFromRegistry()
        {
            return _GetRegistryValueWithDefault(UpdateFrequencyKeyName, DEFAULT_UpdateIntervalInSeconds);
        }

        private int _GetWaitBeforeStartingMINFromRegistry()
        {
            return _GetRegistryValueWithDefault(WaitBeforeStartingKeyNameMIN, DEFAULT_WaitBeforeStartingInSeconds);
        }

        private int _GetWaitBeforeStartingMAXFromRegistry()
        {
            return _GetRegistryValueWithDefault(WaitBeforeStartingKeyNameMAX, DEFAULT_WaitBeforeStartingInSeconds);
        }

        private int _GetShowFueUiLimitFromRegistry()
        {
            return _GetRegistryValueWithDefault(ShowFueUiLimitKeyName, DEFAULT_ShowFueUiLimit);
        }

        /// <summary>
        /// Tries each registry location in order and returns the first non-zero value, so a stored
        /// 0 counts as missing and falls through to the next location or the default. An exception
        /// from one read is swallowed so that an unreadable location does not stop the search. The
        /// full path is the root key's Name, a backslash, then the subpath from the pair.
        /// </summary>
        private int _GetRegistryValueWithDefault(string keyName, int defaultValue)
        {
            int result = 0;

            foreach (KeyValuePair<RegistryKey, string> registryLocation in _registryLocations.DefaultRegistryLocations)
            {
                try
                {
                    result = RegistryReader.ReturnApplicationRegistrySetting<int>(registryLocation.Key.Name + @"\" + registryLocation.Value, keyName);
                    if (result != 0) { return result; }
                }
                catch// Ignore and continue
                {

                }
            }

            return defaultValue;
        }

        private int WaitBeforeStartingMIN
        {
            get 
            {
                if (!_waitBeforeStartingMIN.HasValue)
                {
                    _waitBeforeStartingMIN = _GetWaitBeforeStartingMINFromRegistry();
                }

                return _waitBeforeStartingMIN.Value; 
            }
        }

        private int WaitBeforeStartingMAX
        {
            get
            {
                if (!_waitBeforeStartingMAX.HasValue)
                {
                    _waitBeforeStartingMAX = _GetWaitBeforeStartingMAXFromRegistry();
                }

                return _waitBeforeStartingMAX.Value;
            }
        }
        #endregion
    }
}
