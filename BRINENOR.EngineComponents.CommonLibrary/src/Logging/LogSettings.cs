/*
 * Lazily creates a single LogSettings instance under a lock, and its constructor reads the
 * add-in's LogLevel registry value once, so later registry edits are not seen. IsLogLevelAll
 * compares that stored value with "all", and LogsDir resolves and creates the logs folder below
 * the ValroTor application-data folder.
 */
using System;
using Microsoft.Win32;

namespace BRINENOR.EngineComponents.CommonLibrary.Logging
{
    public sealed class LogSettings
    {
        string _logLevel;

        #region Ctor ......

        private LogSettings()
        {
            // The level is read only here, so the value is fixed for the life of the process.
            LogLevel = GetLogLevel();
        }

        #endregion Ctor ...

        #region Singleton ......

        public static LogSettings Instance
        {
            get
            {
                // Taking the lock around both the null check and the construction means two
                // threads that arrive together cannot each build an instance.
                lock (locker)
                {
                    if (instance == null)
                    {
                        instance = new LogSettings();
                    }
                    return instance;
                }
            }
        }

        #endregion Singleton ...

        #region Properties ......

        public string LogLevel
        {
            get { return _logLevel; }
            private set { _logLevel = value; }
        }

        #endregion Properties.

        #region Methods......

        private string GetLogLevel()
        {
            object logLevel = null;
            try
            {
                // Registry.GetValue returns null when the key is missing and the empty-string
                // default when only the value is missing. Any exception is swallowed, which leaves
                // null.
                logLevel = Registry.GetValue(Registry.CurrentUser + Constants.AddinConfigurationKey, "LogLevel", string.Empty);
            }
            catch (Exception)
            {
            }

            // Missing and failed reads both become "", and a stored "All" becomes "all", so later
            // comparisons can use lower-case constants.
            return logLevel != null ? logLevel.ToString().ToLowerInvariant() : string.Empty;
        }

        public bool IsLogLevelAll
        {
            get { return Constants.LogLevel_All.Equals(Instance.LogLevel); }
        }

        #endregion Methods...

        private static readonly object locker = new object();
        private static LogSettings instance = null;

      

        #region static ...

        public static string LogsDir
        {
            // Each read goes through DirectoryHelper.CreateDirectory, which creates the folder if
            // it is missing and returns the path even when creation failed.
            get { return DirectoryHelper.CreateDirectory(Constants.AddInsDirectory + Constants.LogsDirectory); }
        }
        #endregion  static...
    }
}
