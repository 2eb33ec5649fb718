/*
 * Caches a per-user registry flag that is true only when the value named "RunIndependantly" exists
 * under the given key, whatever its content.
 */
using Microsoft.Win32;

namespace InstructorCommon
{
    public static class Helper
    {
        private static bool? _runIndpt = null;
        public static bool RunIndependantly()
        {
            // The registry is read only once per process. Later calls return the cached answer,
            // even if the value is added or removed afterwards.
            if (_runIndpt != null) return (bool) _runIndpt;

            var runIndpt =  Registry.GetValue("HKEY_CURRENT_USER\\Software\\ValroTor\\Instructor", "RunIndependantly", null);
            _runIndpt = runIndpt != null;
            return (bool) _runIndpt;
        }
    }
}
