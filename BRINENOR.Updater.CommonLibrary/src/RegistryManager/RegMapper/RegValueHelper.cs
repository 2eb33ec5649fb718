using System.Collections.Generic;

namespace BRINENOR.Updater.CommonLibrary.RegistryManager.RegMapper
{
    /// <summary>
    /// used for mapping a "special" registervalue (usually a path of some sort)
    /// </summary>
    internal static class RegValueHelper
    {
        /// <summary>
        /// Each folder appears with single backslashes, doubled backslashes and forward slashes, so
        /// a value written with any of these separators still matches.
        /// </summary>
        internal static readonly List<string> SpecialPaths = new List<string>
            {
                @"Documents and Settings\All Users\Application Data", @"Documents and Settings\\All Users\\Application Data",
                @"Documents and Settings//All Users//Application Data", "ProgramData"
            };

        /// <summary>
        /// Same spellings with the ValroTor subfolder; only the first three entries carry a trailing
        /// separator.
        /// </summary>
        internal static readonly List<string> SpecialPathsValroTor = new List<string>
            {
                @"Documents and Settings\All Users\Application Data\ValroTor\",
                @"Documents and Settings\\All Users\\Application Data\\ValroTor\\",
                @"Documents and Settings//All Users//Application Data//ValroTor//", @"ProgramData\ValroTor",
                @"ProgramData\\ValroTor", @"ProgramData//ValroTor"
            };
    }
}
