/*
 * Turns a ShopperType into its settings, file paths, key paths and display strings. Setting reads
 * go through Config.CurrentConfig with the shopper type and a setting name, and several results
 * are clamped to a range or replaced by a default before they are returned. Path, key and text
 * builders hand a set of lambdas to an ApplyActionForResult overload, and its result is returned.
 * That overload is called either on the shopper type alone, with three slots, or on
 * Settings.Instance.OfficeApplication together with the shopper type, with three or five slots.
 * File names are appended to folders taken from DirectoryStructureExtensions, and the only state
 * the class holds is the read-only keepSourceFormattingRules table.
 */
using System;
using System.Collections.Generic;
using BRINENOR.EngineComponents.Configurations.Application.Business;
using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;

namespace BRINENOR.EngineComponents.Configurations.Extensions
{
    public static class ShopperTypeExtensions
    {
        /// <summary>
        /// Each file name starts with a backslash because it is appended directly to a folder path
        /// with no separator in between, e.g. DirectoryStructureExtensions.Preferences +
        /// WordPreferences.
        /// </summary>
        private const string WordRepositories = @"\WordRepositories.xml";
        private const string PowerPointRepositories = @"\PowerPointRepositories.xml";
        private const string ImageSharedRepositories = @"\ImageSharedRepositories.xml";
        private const string ImageWordRepositories = @"\ImageWordRepositories.xml";
        private const string ImagePowerPointRepositories = @"\ImagePowerPointRepositories.xml";
        private const string WordMapping = @"\WordMapping.xml";
        private const string PowerPointMapping = @"\PowerPointMapping.xml";
        private const string WordPreferences = @"\WordPreferences.xml";
        private const string PowerPointPreferences = @"\PowerPointPreferences.xml";
        private const string WordSearchIndexing = @"\WordSearchIndexing.xml";        
        private const string PowerPointSearchIndexing = @"\PowerPointSearchIndexing.xml";
        private const string ImageSearchIndexing = @"\ImageSearchIndexing.xml";
        private const string SlideFavorites = @"\SlideFavorites.xml";
        private const string DocumentFavorites = @"\DocumentFavorites.xml";
        private const string PPImageFavorites = @"\PPImageFavorites.xml";
        private const string WordImageFavorites = @"\WordImageFavorites.xml";
        
        /// <summary>
        /// Maps the configured pair (ShowKeepSourceFormattings, AlwaysKeepSourceFormatting) to the
        /// pair GetKeepSourceConfig returns. When the second input is true the result is always
        /// (false, true), so the show option is turned off whenever keeping source formatting is
        /// forced. When it is false the pair passes through unchanged, e.g. (true, false) stays
        /// (true, false). All four bool combinations are listed, and Tuple compares by value, so a
        /// fresh key built in GetKeepSourceConfig always finds its entry.
        /// </summary>
        private static readonly Dictionary<Tuple<bool, bool>, Tuple<bool, bool>> keepSourceFormattingRules = new Dictionary
                                                                                                                 <Tuple<bool, bool>, Tuple<bool, bool>>
                                                                                                                 {
                                                                                                                     {
                                                                                                                         new Tuple
                                                                                                                         <bool, bool>(
                                                                                                                         true,
                                                                                                                         true),
                                                                                                                         new Tuple
                                                                                                                         <bool, bool>(
                                                                                                                         false,
                                                                                                                         true)
                                                                                                                         },
                                                                                                                     {
                                                                                                                         new Tuple
                                                                                                                         <bool, bool>(
                                                                                                                         false,
                                                                                                                         true),
                                                                                                                         new Tuple
                                                                                                                         <bool, bool>(
                                                                                                                         false,
                                                                                                                         true)
                                                                                                                         },
                                                                                                                      {
                                                                                                                         new Tuple
                                                                                                                         <bool, bool>(
                                                                                                                         true,
                                                                                                                         false),
                                                                                                                         new Tuple
                                                                                                                         <bool, bool>(
                                                                                                                         true,
                                                                                                                         false)
                                                                                                                         },
                                                                                                                        {
                                                                                                                         new Tuple
                                                                                                                         <bool, bool>(
                                                                                                                         false,
                                                                                                                         false),
                                                                                                                         new Tuple
                                                                                                                         <bool, bool>(
                                                                                                                         false,
                                                                                                                         false)
                                                                                                                         }                                                                                                                    
                                                                                                                 };

        /// <summary>
        /// Picks the preferences file by the current Office application rather than by a shopper
        /// type: the first lambda gives the PowerPoint preferences file and the second the Word
        /// one, both under DirectoryStructureExtensions.Preferences, which is read once before the
        /// choice so both lambdas share it.
        /// </summary>
        public static string UserPreferencesXml
        {
            get
            {
                var path = DirectoryStructureExtensions.Preferences;
                return Settings.Instance.OfficeApplication.ApplyActionForResult(
                    () => path + ShopperTypeExtensions.PowerPointPreferences, () => path + ShopperTypeExtensions.WordPreferences);
            }
        }

        /// <summary>
        /// Valid only for ShopperType.Image; any other value throws NotSupportedException before
        /// the setting is read. The setting is read as bool? and .Value is taken directly, so a
        /// null value raises InvalidOperationException instead of falling back to false as
        /// GetKeepLinkToMasterContentSource does.
        /// </summary>
        public static bool GetEnabledImageMetadata(this ShopperType shopperType)
        {
            if (shopperType != ShopperType.Image)
                throw new NotSupportedException("Use only with ShopperType.Image.");

            return
                Config.CurrentConfig<bool?>(shopperType, "AlwaysEnableImageMetadata")
                      .Value;
        }

        /// <summary>
        /// Same guard and same direct .Value on a bool? as GetEnabledImageMetadata, for the
        /// EnableImageXMP setting.
        /// </summary>
        public static bool GetEnabledImageXMP(this ShopperType shopperType)
        {
            if (shopperType != ShopperType.Image)
                throw new NotSupportedException("Use only with ShopperType.Image.");

            return
                Config.CurrentConfig<bool?>(shopperType, "EnableImageXMP")
                      .Value;
        }

        public static Tuple<bool, bool> GetKeepSourceConfig(this ShopperType shopperType)
        {
            // Tuple order matters: the first item is ShowKeepSourceFormattings and the second
            // AlwaysKeepSourceFormatting, matching the keys of keepSourceFormattingRules.
            var config = new Tuple<bool, bool>(Config.CurrentConfig<bool>(shopperType, "ShowKeepSourceFormattings"), Config.CurrentConfig<bool>(shopperType, "AlwaysKeepSourceFormatting"));
            return keepSourceFormattingRules[config];
        }

        /// <summary>
        /// A null setting is read as false, so the result is true only when the setting is
        /// explicitly true.
        /// </summary>
        public static bool GetKeepLinkToMasterContentSource(this ShopperType shopperType)
        {
            return Config.CurrentConfig<bool?>(shopperType, "AlwaysKeepLinkToMasterContentSource") ?? false;
        }

        /// <summary>
        /// Values from 1 to 20 are kept; anything outside, including 0 or a negative, falls back to
        /// 11. For example 20 stays 20, while 21 gives 11 rather than being clamped to 20.
        /// </summary>
        public static int ThumbnailReadableSize(this ShopperType shopperType)
        {
            const int defaultValue = 11;
            var configValue = Config.CurrentConfig<int>(shopperType, "ThumbnailReadableSize");
            return configValue >= 1 && configValue <= 20 ? configValue : defaultValue;
        }

        /// <summary>
        /// Unlike ThumbnailReadableSize this clamps rather than defaulting: 0 or -3 gives 1, 15
        /// gives 10, and 6 stays 6.
        /// </summary>
        public static int RoundCornersSize(this ShopperType shopperType)
        {
            var configValue = Config.CurrentConfig<int>(shopperType, "ImageToolsRoundCornersSize");
            return configValue < 1 ? 1 : configValue > 10 ? 10 : configValue;
        }


        /// <summary>
        /// Each of the three slots first checks ShowZoomBarControl. When the zoom bar is on,
        /// previews count as showing only when Zoom is above 2; otherwise the user's thumbnail
        /// toggle decides. The first two slots share ShowThumbnails, while the third reads
        /// ShowImageThumbnails.
        /// </summary>
        public static bool IsPreviewShowing(this ShopperType shopperType)
        {
            bool result = shopperType.ApplyActionForResult(() => Config.CurrentConfig<bool>(shopperType, "ShowZoomBarControl") ?
                                                            UserSettings.Instance.Zoom > 2 : UserSettings.Instance.ShowThumbnails,
                                                           () => Config.CurrentConfig<bool>(shopperType, "ShowZoomBarControl") ?
                                                            UserSettings.Instance.Zoom > 2 : UserSettings.Instance.ShowThumbnails,
                                                           () => Config.CurrentConfig<bool>(shopperType, "ShowZoomBarControl") ?
                                                            UserSettings.Instance.Zoom > 2 : UserSettings.Instance.ShowImageThumbnails);
            return result;
        }

        /// <summary>
        /// Same pattern as IsPreviewShowing with a lower zoom threshold: details show when Zoom is
        /// above 1, so at a Zoom of 2 details are shown but previews are not, and at 3 both are.
        /// The third slot reads ShowImageDetails instead of ShowDetails.
        /// </summary>
        public static bool IsDetailShowing(this ShopperType shopperType)
        {
            bool result = shopperType.ApplyActionForResult(() => Config.CurrentConfig<bool>(shopperType, "ShowZoomBarControl") ?
                                                            UserSettings.Instance.Zoom > 1 : UserSettings.Instance.ShowDetails,
                                                           () => Config.CurrentConfig<bool>(shopperType, "ShowZoomBarControl") ?
                                                            UserSettings.Instance.Zoom > 1 : UserSettings.Instance.ShowDetails,
                                                           () => Config.CurrentConfig<bool>(shopperType, "ShowZoomBarControl") ?
                                                            UserSettings.Instance.Zoom > 1 : UserSettings.Instance.ShowImageDetails);
            return result;
        }

        /// <summary>
        /// Returns MaxPreviewItems as read, with no lower or upper bound applied.
        /// </summary>
        public static int MaxFilesLimit(this ShopperType shopperType)
        {
            return Config.CurrentConfig<int>(shopperType, "MaxPreviewItems");
        }

        /// <summary>
        /// Any value below -1 is raised to -1, so -5 gives -1 while 0 and 30 are returned
        /// unchanged; -1 is the smallest value callers can receive.
        /// </summary>
        public static int DirectoryExistsTimeoutSeconds(this ShopperType shopperType)
        {
            const int minTimeout = -1;
            var appConfig = Config.CurrentConfig<int>(shopperType, "DirectoryExistsTimeoutSeconds");
            return appConfig > minTimeout ? appConfig : minTimeout;
        }

        public static bool ShowMetatagsOnItemList(this ShopperType shopperType)
        {
            return Config.CurrentConfig<bool>(shopperType, "ShowMetatagsOnItemList");
        }


        /// <summary>
        /// Guarantees at least one search tab: 0 or a negative setting becomes 1, while larger
        /// values are not capped.
        /// </summary>
        public static int MaxSearchTabs(this ShopperType shopperType)
        {
            int config = Config.CurrentConfig<int>(shopperType, "MaxSearchTabs");
            return config < 1 ? 1 : config;
        }

        /// <summary>
        /// Same floor of 1 as MaxSearchTabs, applied to the tab text length limit.
        /// </summary>
        public static int TabTextMaxChars(this ShopperType shopperType)
        {
            int config = Config.CurrentConfig<int>(shopperType, "TabTextMaxChars");
            return config < 1 ? 1 : config;
        }

        /// <summary>
        /// Returns the quality setting with no bounds; ShrinkFactor derives its values from it,
        /// always reading it through ShopperType.Document.
        /// </summary>
        public static int PreviewsQuality(this ShopperType shopperType)
        {
            return Config.CurrentConfig<int>(shopperType, "PreviewQualiy");
        }

        public static int ShrinkFactor(this ShopperType shopperType)
        {
            // The quality is always read for ShopperType.Document, whatever shopper type this was
            // called on, so every slot scales from the same setting.
            int quality = PreviewsQuality(ShopperType.Document);
            // The first and third slots give (quality - 1) * 5 and the second quality * 20; for
            // quality 3 that is 10, 60 and 10.
            var config = shopperType.ApplyActionForResult(() => (quality - 1) * 5, () => quality * 20, () => (quality - 1) * 5);
            // A result of zero or less falls back to a fixed value per slot: 2, 20 and 2. For
            // example quality 1 gives 0 in the first slot, so 2 is returned, while the second slot
            // gives 20 directly; quality 0 makes the second slot 0, and it falls back to 20 as
            // well.
            return config > 0 ? config : shopperType.ApplyActionForResult(() => 2, () => 20, () => 2);
        }

        /// <summary>
        /// Chooses one of three localized title keys (SSTitle, DBTitle, ISTitle) through the Office
        /// application and shopper type, and looks it up with Language.CurrentLanguage for this
        /// shopper type.
        /// </summary>
        public static string Title(this ShopperType shopperType)
        {
            return Settings.Instance.OfficeApplication.ApplyActionForResult(shopperType, () => Language.CurrentLanguage(shopperType, "SSTitle"), () => Language.CurrentLanguage(shopperType, "DBTitle"), () => Language.CurrentLanguage(shopperType, "ISTitle"));
        }

        public static string ObjectCount(this ShopperType shopperType)
        {
            // The leading space lets the localized word be appended straight after a number, e.g.
            // "12" + ObjectCount gives "12 " followed by the word.
            return string.Format(" {0}", Settings.Instance.OfficeApplication.ApplyActionForResult(shopperType, () => Language.CurrentLanguage(shopperType, "SSObjects"), () => Language.CurrentLanguage(shopperType, "DBObjects"), () => Language.CurrentLanguage(shopperType, "ISObjects")));
        }

        public static string Engine(this ShopperType shopperType)
        {
            // Five slots: the first two give \SDPE and \SDDE, and the last three are subfolders of
            // \SDIS (Shared, PP, Word). CustomRepositoriesXml, ValroTorKey and
            // ValroTorLocalMachineKey list their slots in the same order.
            return Settings.Instance.OfficeApplication.ApplyActionForResult(shopperType, () => @"\SDPE", () => @"\SDDE", () => @"\SDIS\Shared", () => @"\SDIS\PP", () => @"\SDIS\Word");
        }

        public static string EngineRoot(this ShopperType shopperType, bool removeSlash = false)
        {
            const string common = @"\Common";
            // ShopperType.None is handled here before the application lookup and maps to \Common;
            // all three \SDIS-based slots collapse to the plain \SDIS root, unlike Engine, which
            // keeps their subfolders.
            var root = shopperType == ShopperType.None ? common : Settings.Instance.OfficeApplication.ApplyActionForResult(shopperType, () => @"\SDPE", () => @"\SDDE", () => @"\SDIS", () => @"\SDIS", () => @"\SDIS");
            // removeSlash strips every backslash, so \SDIS becomes SDIS and \Common becomes
            // Common.
            return removeSlash ? root.Replace(@"\", string.Empty) : root;
        }

        /// <summary>
        /// Handles None itself and passes every other value to Engine, which has no None check of
        /// its own.
        /// </summary>
        public static string GalranoEngine(this ShopperType shopperType)
        {
            // For example, None gives "\ValroTor\Common", and an Engine() value of "\SDIS\PP" gives
            // "\ValroTor\SDIS\PP".
            return @"\ValroTor" + (shopperType == ShopperType.None ? @"\Common" : shopperType.Engine());
        }

        /// <summary>
        /// Three slots by shopper type: the first gives File and the other two Directory.
        /// </summary>
        public static TreeNodeType NodeType(this ShopperType shopperType)
        {
            return shopperType.ApplyActionForResult(() => TreeNodeType.File, () => TreeNodeType.Directory, () => TreeNodeType.Directory);
        }

        public static string CustomRepositoriesXml(this ShopperType shopperType)
        {
            // Repository lists live under DirectoryStructureExtensions.Repositories; MappingXml
            // and SearchIndexingXml build their paths from the same folder.
            var path = DirectoryStructureExtensions.Repositories;
            // The five slots are in the same order as in Engine and ValroTorKey.
            return Settings.Instance.OfficeApplication.ApplyActionForResult(
                                                                            shopperType, () => path + PowerPointRepositories, () => path + WordRepositories,
                                                                            () => path + ImageSharedRepositories, 
                                                                            () => path + ImagePowerPointRepositories, 
                                                                            () => path + ImageWordRepositories);
        }

        public static string FavoritesXml(this ShopperType shopperType)
        {
            var path = DirectoryStructureExtensions.Favorites;
            // The third slot is null rather than a path builder, so no favorites file is defined
            // for it; the other four each get their own file under
            // DirectoryStructureExtensions.Favorites.
            return Settings.Instance.OfficeApplication.ApplyActionForResult(
                                                                            shopperType, () => path + SlideFavorites, () => path + DocumentFavorites,
                                                                            null, () => path + PPImageFavorites, () => path + WordImageFavorites);
        }
        
        public static string MappingXml(this ShopperType shopperType)
        {
            var path = DirectoryStructureExtensions.Repositories;
            // Only the first two slots have mapping files, for PowerPoint and Word; the three
            // remaining slots pass null.
            return Settings.Instance.OfficeApplication.ApplyActionForResult(
                                                                            shopperType, () => path + PowerPointMapping, () => path + WordMapping, null, null, null);
        }

        public static string SearchIndexingXml(this ShopperType shopperType)
        {
            var path = DirectoryStructureExtensions.Repositories;
            // Three slots have an indexing file and the last two pass null; the third slot's file
            // is ImageSearchIndexing.
            return Settings.Instance.OfficeApplication.ApplyActionForResult(
                   shopperType, () => path + PowerPointSearchIndexing, () => path + WordSearchIndexing, () => path + ImageSearchIndexing, null, null);
        }

        public static string ValroTorKey(this ShopperType shopperType)
        {
            // Builds key paths under \Software\ValroTor with the same five slot suffixes as
            // Engine, e.g. the fourth slot gives \Software\ValroTor\SDIS\PP.
            return Settings.Instance.OfficeApplication.ApplyActionForResult(shopperType, () => @"\Software\ValroTor\SDPE", () => @"\Software\ValroTor\SDDE", () => @"\Software\ValroTor\SDIS\Shared", () => @"\Software\ValroTor\SDIS\PP", () => @"\Software\ValroTor\SDIS\Word");
        }

        public static string ValroTorLocalMachineKey(this ShopperType shopperType)
        {
            // Same paths as ValroTorKey with Wow6432Node inserted after \Software, the node
            // Windows uses for the 32-bit view of the registry on 64-bit systems.
            return Settings.Instance.OfficeApplication.ApplyActionForResult(shopperType, () => @"\Software\Wow6432Node\ValroTor\SDPE", () => @"\Software\Wow6432Node\ValroTor\SDDE", () => @"\Software\Wow6432Node\ValroTor\SDIS\Shared",() => @"\Software\Wow6432Node\ValroTor\SDIS\PP",() => @"\Software\Wow6432Node\ValroTor\SDIS\Word");
        }

        /// <summary>
        /// Unlike UserPreferencesXml, which chooses by the Office application, this chooses by the
        /// shopper type: Document gives the Word preferences file and Slide the PowerPoint one.
        /// </summary>
        public static string GetPreferencesFilePath(this ShopperType shopperType)
        {
            var filePath = string.Empty;
            var path = DirectoryStructureExtensions.Preferences;
            switch (shopperType)
            {
                case ShopperType.Document:
                    filePath = path + ShopperTypeExtensions.WordPreferences;
                    break;
                case ShopperType.Slide:
                    filePath = path + ShopperTypeExtensions.PowerPointPreferences;
                    break;
			}

            // Any other shopper type, such as Image or None, matches no case and gets an empty
            // string, not null.
            return filePath;
        }

        /// <summary>
        /// Like the other search flags below it, this returns the boolean setting as read, with no
        /// default or range applied.
        /// </summary>
        public static bool SearchAdvancedOptionsHide(this ShopperType shopperType)
        {
            return Config.CurrentConfig<bool>(shopperType, "SearchAdvancedOptionsHide");
        }

        public static bool SearchMatchCaseHide(this ShopperType shopperType)
        {
            return Config.CurrentConfig<bool>(shopperType, "SearchMatchCaseHide");
        }

        public static bool SearchInTagDisable(this ShopperType shopperType)
        {
            return Config.CurrentConfig<bool>(shopperType, "SearchInTagDisable");
        }
    }
}
