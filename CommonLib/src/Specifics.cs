/*
 * Reads the host process executable's product major version: AllCaps is true above 14,
 * CompatabilityMode below 14, and exactly 14 makes both false.
 */
using System.Diagnostics;

namespace CommonLib
{
    class Specifics
    {
        internal static bool AllCaps()
        {
            int ver = FileVersionInfo.GetVersionInfo(Process.GetCurrentProcess().MainModule.FileName).ProductMajorPart;
            return ver > 14;
        }

        internal static bool CompatabilityMode()
        {
            int ver = FileVersionInfo.GetVersionInfo(Process.GetCurrentProcess().MainModule.FileName).ProductMajorPart;
            return ver < 14;
        }
    }
}
