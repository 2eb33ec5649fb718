namespace BRINENOR.EngineComponents.Preferences.Business
{
    using System;
    using System.Drawing;
    using System.IO;
    using Configurations;
    using Configurations.Application;
    using Configurations.Application.Serialization;
    using Configurations.Enums;
    using Configurations.Extensions;
    using Configurations.Search.Enums;
    using CommonLibrary.Logging;
    using Extensions;
    using Models;
    using NLog;
    using Config = Configurations.Application.Configuration.Config;

    /// <summary>
    /// Common and System Preferences - used for Setting up the application-wide static settings
    /// </summary>
    public static class Preferences
    {
        /// <summary>
        /// Logging Service logger for the current class
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Loads the preferences.
        /// </summary>
        public static void LoadPreferences()
        {
            // if the file exists, load the preferences from the xml file.
            if (File.Exists(ShopperTypeExtensions.UserPreferencesXml))
            {
                // An existing file is loaded as it is. If it cannot be read into preferences,
                // nothing is applied and no defaults are written in its place.
                LoadUserPreferences();
            }
            // otherwise, generate default configurations
            else
            {
                GenerateFirstTimePreferences();
            }
        }

        /// <summary>
        /// Generates first time preferences.
        /// </summary>
        private static void GenerateFirstTimePreferences()
        {
            // Some defaults come from the per-shopper configuration: LinkedContentDefault true
            // gives Link inserts and false gives Picture. SearchIn already includes Tag, so files
            // written here never need the AddOptionTag upgrade.
            var firstTimePreferences = new UserPreferences
            {
                InsertType =
                            Config.CurrentConfig<bool>(ShopperType.Word, "LinkedContentDefault")
                                ? InsertType.Link
                                : InsertType.Picture,
                ImageInsertTypeLinked =
                    Config.CurrentConfig<bool>(ShopperType.ImageTools, "ImageInsertTypeLinked"),
                KeepSourceFormating =
                    Config.CurrentConfig<bool>(ShopperType.Word, "KeepSourceFormattingsDefault"),
                ThemeColor = Color.FromArgb(0, 169, 254),
                AutoCropView = Config.CurrentConfig<bool>(ShopperType.PowerPoint, "AutoCrop"),
                Zoom = 10,
                MatchCase = false,
                SearchGlobal = false,
                SearchIn = SearchIn.All | SearchIn.Tag,
                Rank = default(Rank),
                Match = default(Match),
                ShowPath = true,
                ImageToolsRoundingValue = ShopperType.ImageTools.RoundCornersSize(),
                ShowThumbnails = true, 
                ShowImageThumbnails = true,
                ShowDetails = true, 
                ShowImageDetails = true,
                MultipagePageSize = 10,
                MetaTemplateLocation = string.Empty,
                MergePrefferedPath = string.Empty
            };
            // Settings are applied before saving, so this session uses them even if writing the
            // file throws.
            firstTimePreferences.SetGlobalSettings();

            // Once this file exists, later starts take the load path instead.
            ObjectXMLSerializer<UserPreferences>.Save(firstTimePreferences, ShopperTypeExtensions.UserPreferencesXml);
        }

        /// <summary>
        /// Loads the user preferences.
        /// </summary>
        private static void LoadUserPreferences()
        {
            // load the user preferences from the xml file.
            var userPreferences = ObjectXMLSerializer<UserPreferences>.Load(ShopperTypeExtensions.UserPreferencesXml);

            if (userPreferences != null)
            {
                userPreferences.SetGlobalSettings();
            }
        }

        /// <summary>
        /// Adds option tag to preferences
        /// </summary>
        public static void AddOptionTag(ShopperType shopperType)
        {
            // Any failure to read, parse or write is logged and swallowed, so this upgrade never
            // stops the caller.
            try
            {
                string filePath = shopperType.GetPreferencesFilePath();

                if (!System.IO.File.Exists(filePath))
                {
                    return;
                }

                UserPreferences userPreferences = ObjectXMLSerializer<UserPreferences>.Load(filePath);

                // A file that cannot be loaded is left untouched.
                if (userPreferences == null)
                {
                    return;
                }

                //Append search in Option Tag
                //Previously Preferences had only 4 bits for this, new one appened 16, so to avoid 
                // the exception we apnd it to old preferences.
                if (!(((int)userPreferences.SearchIn & (int)SearchIn.Tag) == (int)SearchIn.Tag))
                {
                    // The OR keeps every flag already stored, so a file without Tag gains it and
                    // keeps its older search choices.
                    userPreferences.SearchIn = userPreferences.SearchIn | SearchIn.Tag;
                    // Saving only inside this branch means files that already have Tag are never
                    // rewritten.
                    ObjectXMLSerializer<UserPreferences>.Save(userPreferences, filePath);
                }
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }
        }

    }
}
