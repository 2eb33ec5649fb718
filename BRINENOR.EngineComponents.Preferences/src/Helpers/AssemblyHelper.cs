using System.Reflection;

namespace BRINENOR.EngineComponents.Preferences.Helpers
{
    public static class AssemblyHelper
    {
        /// <summary>The version of this assembly, e.g. "1.7.1.0".</summary>
        public static string AssemblyVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }
    }
}
