/*
 * Builds the preference set from layered ShopperConfig sources and answers property lookups
 * against those layers. LoadConfig fills the static layers: a built-in default, a common file, a
 * file for the current Office application's shopper type, and image and specific files. Each file
 * is found through PriorityManager and read as an encrypted file first, then as plain XML.
 * CurrentConfig passes the layers, most specific first, to GetValueFromHierarchy, so LoadConfig
 * must run before any lookup. A layer whose file is missing or unreadable is left null.
 * MergeClientContent is a separate cache that loads on first use.
 */
using System;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Application.Business;
using BRINENOR.EngineComponents.Configurations.Application.Merge;
using BRINENOR.EngineComponents.Configurations.Application.Serialization;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;

namespace BRINENOR.EngineComponents.Configurations.Application.Configuration
{
    /// <summary>
    /// This is the class that holds the preferences
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// Used by the catch blocks to record exceptions that are otherwise swallowed.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Each layer is set by LoadConfig and stays null when no file was found or it failed to
        /// load; defaultConfig is always built in code.
        /// </summary>
        private static ShopperConfig defaultConfig;
        private static ShopperConfig commonShoperConfig;
        private static ShopperConfig specificShopperConfig;
        private static ShopperConfig commonImageShopperConfig;
        private static ShopperConfig specificImageShopperConfig;
        private static ClientContentItems mergeClientContent;

        public static void LoadConfig()
        {
            // Picks Slide or Document from the running Office application, and that type chooses
            // which file becomes the specific layer.
            var shopperType = Settings.Instance.OfficeApplication.ApplyActionForResult(() => ShopperType.Slide, () => ShopperType.Document);

            defaultConfig = GetDefault();
            commonShoperConfig = LoadSpecificFile(ShopperType.None);
            specificShopperConfig = LoadSpecificFile(shopperType);
            commonImageShopperConfig = LoadSpecificFile(ShopperType.Image);
            specificImageShopperConfig = LoadSpecificFile(ShopperType.Specific);
        }
        /// <summary>
        /// Writes the built-in defaults as XML to path, giving a starting file to edit; failures
        /// are logged, not thrown.
        /// </summary>
        public static void CreateConfig(string path)
        {
            try
            {
                ObjectXMLSerializer<ShopperConfig>.Save(GetDefault(), path);
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }
        }
        private static ShopperConfig LoadSpecificFile(this ShopperType shopperType)
        {
            // The encrypted Config.sd takes priority over a plain Config file. When one is found,
            // its result is returned even if it fails to parse, and the plain file is not tried.
            var newpath = Business.PriorityManager.GetManager().FindHighest(shopperType, "Config.sd");
            if (!String.IsNullOrEmpty(newpath))
            {
                var engine = new EncryptionEngine();
                // Only deserialization sits inside the try, so an exception from decryption
                // reaches the caller of LoadConfig.
                using (var memoryStream = engine.DecryptFileAsStream(newpath))
                {
                    try
                    {
                        return ObjectXMLSerializer<ShopperConfig>.Load(memoryStream);
                    }
                    catch (Exception ex)
                    {
                        logger.LogExceptionTrace(ex);
                        return null;
                    }
                }
            }
            // This is the plain XML fallback; an empty path from FindHighest means there is no
            // file for this type and yields null.
            var path = Business.PriorityManager.GetManager().FindHighest(shopperType, "Config");
            if (String.IsNullOrEmpty(path)) return null;
            try
            {
                return ObjectXMLSerializer<ShopperConfig>.Load(path);
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
                return null;
            }
        }
        /// <summary>
        /// Both lookups list layers from most to least specific, and ApplyActionForResult uses
        /// shopperType to choose which one runs. The first lookup never consults the image layers.
        /// The second puts the image layers ahead of the common and default layers and never
        /// consults the slide/document layer.
        /// </summary>
        public static TResult CurrentConfig<TResult>(this ShopperType shopperType, string propertyName)
        {
            return (Settings.Instance.OfficeApplication).ApplyActionForResult(shopperType,
                () => PropertyExtensions.GetValueFromHierarchy<TResult>(propertyName, specificShopperConfig, commonShoperConfig, defaultConfig),
                () => PropertyExtensions.GetValueFromHierarchy<TResult>(propertyName, specificImageShopperConfig, commonImageShopperConfig, commonShoperConfig, defaultConfig));
        }
        /// <summary>
        /// Returns a new object on every call, so callers such as CreateConfig can serialize or
        /// change it without touching the default layer held by LoadConfig.
        /// </summary>
        private static ShopperConfig GetDefault()
        {
            ShopperConfig defaultConfig = new ShopperConfig()
                                              {
                                                  EnablePasteSourceFormatting = false,
                                                  DirectoryExistsTimeoutSeconds = 2,
                                                  MaxPreviewItems = 50,
                                                  ZoomMin = 1,
                                                  ZoomMax = 21,
                                                  MaxSearchTabs = 4,
                                                  TabTextMaxChars = 5,
                                                  PreviewQualiy = 2,
                                                  EnableLinkedContent = true,
                                                  MergeExcelEnable = false,
                                                  MergeRememberUserPathExcelData = false,
                                                  MergeExcelDataDefaultPath = String.Empty,
                                                  MergeExcelRelationsFullPath = String.Empty,
                                                  MergeExcelClientContentPath = String.Empty,
                                                  MergeLookupPath = String.Empty,
                                                  EnableWindowSelectionChange = true, //default on for preventing issues with registry value nonexisting
                                                  EnableTagSearchContentControl = true,//default on for preventing issues with registry value nonexisting
                                                  EnableTagSearchField = true,//default on for preventing issues with registry value nonexisting
                                                  EnableTagSearchInlineShape = true,//default on for preventing issues with registry value nonexisting
                                                  EnableTagSearchShape = true,//default on for preventing issues with registry value nonexisting
                                                  AlwaysLinkContent = false, //default off for preventing issues with registry value nonexisting
                                                  LinkedContentDefault = false, //default off for preventing issues with registry value nonexisting
                                                  KeepSourceFormattingsDefault = false, //default off for preventing issues with registry value nonexisting
                                                  DefaultRepository = String.Empty,
                                                  DefaultImageRepository = String.Empty,
                                                  BrowseForPictureDefaultDir = String.Empty,
                                                  AutoCrop = true,//default on for preventing issues with registry value nonexisting
                                                  ImageToolsVisible = false,
                                                  ImageToolsRoundCornersVisible = false,
                                                  ImageToolsRoundCornersSize = 5,
                                                  ShowZoomBarControl = false,
                                                  ThumbnailReadableSize = 11,
                                                  AutoDeleteBlankSlides = false,
                                                  ShowKeepSourceFormattings = true,
                                                  AlwaysKeepSourceFormatting = false,
                                                  AlwaysKeepLinkToMasterContentSource = false,
                                                  MultipageEnabled = true,
                                                  AlwaysEnableImageMetadata = false,
                                                  EnableImageXMP = false
                                              };
            return defaultConfig;
        }
        /// <summary>
        /// Drops the cached client content so the next MergeClientContent read fetches it again
        /// through ClientContent.Get.
        /// </summary>
        public static void MergeClientContentDelete()
        {
            Config.mergeClientContent = null;
        }
        public static ClientContentItems MergeClientContent
        {
            get
            {
                // Loaded on first read and reused afterwards; if ClientContent.Get returns null,
                // the next read tries again.
                if (null == mergeClientContent)
                {
                    mergeClientContent = ClientContent.Get();
                }
                return mergeClientContent;
            }

        }
    }
}
