/*
 * Exposes the external merge settings as extension methods on ShopperType, each reading one named
 * key through Config.CurrentConfig. Most return the raw value, while the data default path is
 * checked against the disk and the presentation timeout gets a fallback.
 */
using System;
using System.IO;
using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.CommonLibrary.Logging;

namespace BRINENOR.EngineComponents.Configurations.Application.Configuration
{
    public static class ConfigValue
    {
        #region BRINENOR.External.MergeContent :: AutoMerge ClientContent configuration keys

        #region MergeExcelClientContentPath

        public static string Get_MergeExcelClientContentPath(this ShopperType shopperType)
        {
            return Config.CurrentConfig<string>(shopperType, "MergeExcelClientContentPath");
        }
        #endregion

        #region MergeExcelDataDefaultPath

        /// <summary>
        /// Accepts either a folder or a path inside one: if the value is not an existing directory,
        /// its parent directory is tried. Example: "C:\Data\export.xml" yields "C:\Data" when only
        /// that folder exists. A blank value, or one where neither exists, gives an empty string.
        /// </summary>
        public static string Get_MergeExcelDataDefaultPath(this ShopperType shopperType)
        {            
            string findPath = Config.CurrentConfig<string>(shopperType, "MergeExcelDataDefaultPath");

            if (String.IsNullOrWhiteSpace(findPath))
            {
                return String.Empty;
            }
            
            var getParent = Path.GetDirectoryName(findPath);

            if (Directory.Exists(findPath))
            {
                return findPath;
            }
            if (Directory.Exists(getParent))
            {                
                return getParent;
            }

            return String.Empty;

        }
        #endregion

        #region MergeExcelRelationsFullPath

        public static string Get_MergeExcelRelationsFullPath(this ShopperType shopperType)
        {
            return Config.CurrentConfig<string>(shopperType, "MergeExcelRelationsFullPath");
        }
        #endregion

        #region MergeRememberUserPathExcelData

        public static bool Get_MergeRememberUserPathExcelData(this ShopperType shopperType)
        {
            return Config.CurrentConfig<bool>(shopperType, "MergeRememberUserPathExcelData");
        }
        #endregion

        #region OpenPresentationTimeout
        public static double Get_OpenPresentationTimeout(this ShopperType shopperType)
        {
            // Any value of zero or below, read from the OpenPresentationTimeoutMiliseconds key, is
            // replaced by 60000; the int is widened to double on return.
            var timeout = Config.CurrentConfig<int>(shopperType, "OpenPresentationTimeoutMiliseconds");
            timeout = timeout > 0 ? timeout : 60000;

            return timeout;
        }
        #endregion

        #region MergeLookup
        public static string Get_MergeLookupPath(this ShopperType shopperType)
        {
            return Config.CurrentConfig<string>(shopperType, "MergeLookupPath");
        }
        #endregion
        #endregion
    }
}
