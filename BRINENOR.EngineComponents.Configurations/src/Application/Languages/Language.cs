using System;
using System.Collections.Generic;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Application.Business;
using BRINENOR.EngineComponents.Configurations.Application.Serialization;
using NLog;
using BRINENOR.EngineComponents.Configurations.Enums;
using System.Linq;
using BRINENOR.EngineComponents.Configurations.Models;

namespace BRINENOR.EngineComponents.Configurations.Application.Languages
{
    /// <summary>
    /// Represents the application Language
    /// </summary>
    public static class Language
    {
        #region Fields

        const string LanguageRequest = "Language";

        static Logger logger = LogManager.GetCurrentClassLogger();
        static Dictionary<string, string> defaultLanguage;
        static Dictionary<string, string> commonShopperLanguage;
        static Dictionary<string, string> specificShopperLanguage;
        static Dictionary<string, string> commonImageShopperLanguage;
        static Dictionary<string, string> specificImageShopperLanguage;

        #endregion
        #region Public Methods


        /// <summary>
        /// Load the language from the xml file
        /// </summary>
        public static void LoadLanguage()
        {
            var shopperType = AppropriateAction.ApplyActionForResult(Settings.Instance.OfficeApplication, () => ShopperType.Slide, () => ShopperType.Document);

            // Built-in texts are rebuilt on every call. Each of the four layers is looked up on
            // its own, and a layer with no file or an unreadable file becomes null and is skipped.
            // This must run before CurrentLanguage or CreateLanguageFile.
            defaultLanguage = LoadDefault();
            var mergedCommonFilePath = PriorityManager.GetManager().FindHighest(ShopperType.None, LanguageRequest);
            var mergedFilePath = PriorityManager.GetManager().FindHighest(shopperType, LanguageRequest);
            var mergedCommonImageFilePath = PriorityManager.GetManager().FindHighest(ShopperType.Image, LanguageRequest);
            var mergedImageFilePath = PriorityManager.GetManager().FindHighest(ShopperType.Specific, LanguageRequest);

            commonShopperLanguage = LoadFile(mergedCommonFilePath);
            specificShopperLanguage = LoadFile(mergedFilePath);
            commonImageShopperLanguage = LoadFile(mergedCommonImageFilePath);
            specificImageShopperLanguage = LoadFile(mergedImageFilePath);
        }

        /// <summary>
        /// Writes only the built-in texts, never customised ones. Any failure, including a call
        /// before LoadLanguage, is logged and swallowed, so the caller gets no sign that no file
        /// was written.
        /// </summary>
        public static void CreateLanguageFile(string path)
        {
            try
            {
                var data = from text in defaultLanguage
                           select new LanguageText { Key = text.Key, Value = text.Value };
                ObjectXMLSerializer<List<LanguageText>>.Save(data.ToList(), path);
            }
            catch (Exception e)
            {
                logger.LogExceptionTrace(e);
            }
        }

        /// <summary>
        /// Returns the string value corresponding to the key value for the current language for this shopper type 
        /// </summary>
        /// <param name="shopperType">The shopper type of language</param>
        /// <param name="textKey">The text key to be retrieved</param>
        /// <returns>
        /// The string value is found; otherwise null value.
        /// </returns>
        public static string CurrentLanguage(this ShopperType shopperType, string textKey)
        {
            // None reads common, then built-in. Other types use either specific, common, built-in,
            // or image-specific, image-common, common, built-in. Before LoadLanguage every layer
            // is null and the result is null.
            return shopperType == ShopperType.None 
                ? textKey.GetHierarchyValue(commonShopperLanguage, defaultLanguage) 
                : AppropriateAction.ApplyActionForResult(Settings.Instance.OfficeApplication, shopperType,
                                           () => textKey.GetHierarchyValue(specificShopperLanguage,commonShopperLanguage,defaultLanguage),
                                           () => textKey.GetHierarchyValue(specificImageShopperLanguage, commonImageShopperLanguage, commonShopperLanguage, defaultLanguage));
        }

        /// <summary>
        /// Returns the first found value for a given key in the given hierarchy objects sequence
        /// </summary>
        /// <param name="textKey">The text key to be retrieved</param>
        /// <param name="hierarchyObjects">Sequence of hierarchy objects ordered by their priority DESC </param>
        /// <returns>
        /// The string value is found; otherwise null value.
        /// </returns>
        static string GetHierarchyValue(this string textKey, params Dictionary<string, string>[] hierarchyObjects)
        {
            // Parameter order is the priority: the first dictionary holding the key wins, even if
            // its value is empty. Null dictionaries are skipped. A null textKey throws from
            // ContainsKey once a non-null dictionary is reached.
            foreach (var hierarchyObject in hierarchyObjects)
            {
                if (hierarchyObject != null && hierarchyObject.ContainsKey(textKey))
                    return hierarchyObject[textKey];
            }

            return null;
        }

        static Dictionary<string, string> LoadFile(this string languageFile)
        {
            Dictionary<string, string> collection;

            try
            {
                // A null or empty path means this layer has no file. ToDictionary throws on a
                // repeated or null Key, and the catch then drops the whole file rather than
                // keeping part of it.
                collection = string.IsNullOrEmpty(languageFile) 
                    ? null 
                    : ObjectXMLSerializer<List<LanguageText>>.Load(languageFile)
                        .ToDictionary(text => text.Key, text => text.Value);
            }
            catch (Exception e)
            {
                logger.LogExceptionTrace(e);
                collection = null;
            }

            return collection;
        }
        
        static Dictionary<string, string> LoadDefault()
        {
            DefaultLanguage defaultLanguageClass = new DefaultLanguage();
            return defaultLanguageClass.LoadDefaultLanguage();
        }
        #endregion
    }
}
