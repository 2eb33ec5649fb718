/*
 * Copies saved preferences into the two process-wide singletons, UserSettings and
 * SearchUserSettings, which the rest of the session reads. It has to run after the preferences are
 * loaded and before anything reads those singletons. Later changes to the preferences' properties
 * take effect only after another call.
 */
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Search.Models;
using BRINENOR.EngineComponents.Preferences.Models;

namespace BRINENOR.EngineComponents.Preferences.Extensions
{
    public static class SettingsExtension
    {
        /// <summary>Makes the preferences the running session's user and search settings.</summary>
        public static void SetGlobalSettings(this UserPreferences preferences)
        {
            var user = UserSettings.Instance;
            user.InsertType = preferences.InsertType;
            user.ImageInsertTypeLinked = preferences.ImageInsertTypeLinked;
            user.KeepSourceFormating = preferences.KeepSourceFormating;
            user.ThemeColor = preferences.ThemeColor;
            user.AutoCropView = preferences.AutoCropView;
            user.Zoom = preferences.Zoom;
            user.ShowPath = preferences.ShowPath;
            // The names differ here: the preferences' rounding value becomes
            // ImageToolsRoundCornersSize.
            user.ImageToolsRoundCornersSize = preferences.ImageToolsRoundingValue;
            user.ShowThumbnails = preferences.ShowThumbnails;
            user.ShowImageThumbnails = preferences.ShowImageThumbnails;
            user.ShowDetails = preferences.ShowDetails;
            user.ShowImageDetails = preferences.ShowImageDetails;
            user.MultipagePageSize = preferences.MultipagePageSize;
            user.MetaTemplateLocation = preferences.MetaTemplateLocation;
            // MergePrefferedPath keeps the same spelling on both sides.
            user.MergePrefferedPath = preferences.MergePrefferedPath;
            user.DefaultRepository = preferences.DefaultRepositoryItem;
            user.DefaultImageRepository = preferences.DefaultImageRepositoryItem;

            // The search options go to the single instance that SearchUserSettings.Instance
            // returns.
            var search = SearchUserSettings.Instance;
            search.MatchCase = preferences.MatchCase;
            search.SearchGlobal = preferences.SearchGlobal;
            search.SearchIn = preferences.SearchIn;
            search.Rank = preferences.Rank;
            search.Match = preferences.Match;
        }
    }
}
