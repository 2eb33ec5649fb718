/*
 * A settings bag shaped for XML serialization, with one property per preference. It mirrors the
 * fields of UserSettings and SearchUserSettings so that SetGlobalSettings can copy it across one
 * property at a time.
 */
using System.Drawing;
using System.Xml.Serialization;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Search.Enums;

namespace BRINENOR.EngineComponents.Preferences.Models
{
    /// <summary>The user's preferences of one host application, as kept in its preferences file.</summary>
    public class UserPreferences
    {
        public InsertType InsertType { get; set; }

        public bool ImageInsertTypeLinked { get; set; }

        public bool KeepSourceFormating { get; set; }

        /// <summary>
        /// Excluded from the XML; ThemeColorArgb carries its value under the element name
        /// ThemeColor.
        /// </summary>
        [XmlIgnore]
        public Color ThemeColor { get; set; }

        /// <summary>ThemeColor as its ARGB value, the form the file keeps it in.</summary>
        [XmlElement("ThemeColor")]
        public int ThemeColorArgb
        {
            // Example: opaque red is stored as -65536 (0xFFFF0000), where the alpha byte makes the
            // int negative. FromArgb restores the same ARGB, but a named colour comes back
            // unnamed.
            get { return ThemeColor.ToArgb(); }
            set { ThemeColor = Color.FromArgb(value); }
        }

        public bool AutoCropView { get; set; }

        public int Zoom { get; set; }

        public bool MatchCase { get; set; }

        public bool SearchGlobal { get; set; }

        public SearchIn SearchIn { get; set; }

        public Rank Rank { get; set; }

        public Match Match { get; set; }

        public bool ShowPath { get; set; }

        public int ImageToolsRoundingValue { get; set; }

        public bool ShowThumbnails { get; set; }

        public bool ShowImageThumbnails { get; set; }

        public bool ShowDetails { get; set; }

        public bool ShowImageDetails { get; set; }

        public int MultipagePageSize { get; set; }

        public string MetaTemplateLocation { get; set; }

        public string MergePrefferedPath { get; set; }

        public RepositoryItem DefaultRepositoryItem { get; set; }

        public RepositoryItem DefaultImageRepositoryItem { get; set; }
    }
}
