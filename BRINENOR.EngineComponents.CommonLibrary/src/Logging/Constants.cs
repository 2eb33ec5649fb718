using Microsoft.Win32;

namespace BRINENOR.EngineComponents.CommonLibrary.Logging
{
    /// <summary>
    /// The path parts begin with a backslash so they can be appended to a hive name.
    /// AddinConfigurationKey is @"\Software\ValroTor\Addin", giving
    /// "HKEY_CURRENT_USER\Software\ValroTor\Addin".
    /// </summary>
    public class Constants
    {
        public const string LogLevel_All = "all";
        public const string LogFilename = "SD_Shared.log";

        public static string AddinConfigurationKey
        {
            get { return  Software + ValroTor + Addin; }
        }
        public const string AddInsDirectory = @"\AddIns";
        public const string LogsDirectory = @"\\Logs";
        public const string Software = @"\Software";
        public const string Wow6432Node = @"\Wow6432Node";
        public const string Addin = @"\Addin";
        public const string UseRoamingUsers = "UseRoamingUsers";
        public const string ValroTor = @"\ValroTor";

    }
}
