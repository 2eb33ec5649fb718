/*
 * Adds a debug-level NLog extension that writes to the shared log file only when the configured
 * level is "all".
 */
using NLog;

namespace BRINENOR.EngineComponents.CommonLibrary.Logging
{
    public static class LoggerX
    {       

        public static void LogDebugX(this Logger logger, string msg)
        {
            if (LogSettings.Instance.IsLogLevelAll)
            {
                SharedLogger.Instance.WriteInfo(msg);
            }
        }
    }
}
