/*
 * Drops stale favorites or cache for a shopper type when the caller's version number exceeds the
 * one stored under the add-in configuration key in the current-user registry. The new number is
 * written back afterwards, so each increase triggers the deletion only once. The registry value
 * name depends on the shopper type, and for favorites also on the current OfficeApplication from
 * Settings.
 */
using Microsoft.Win32;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;

namespace BRINENOR.EngineComponents.Configurations.Application.Business
{
    using Constants = BRINENOR.EngineComponents.CommonLibrary.Logging.Constants;

    public static class CacheVersionManager
    {
        static Logger logger = LogManager.GetCurrentClassLogger();

        public static void DeleteCurrentVersionedFavorites(this ShopperType shopperType, int currentFavoriteVersion)
        {
            // PowerPoint with Slide gives FavoritesVersionPE, and Word with Document gives
            // FavoritesVersionDB. Specific gives FavoritesVersionISP under PowerPoint or
            // FavoritesVersionISW under Word. Image, and Document under PowerPoint or Slide under
            // Word, give null.
            string favoriteVersionName = Settings.Instance.OfficeApplication.ApplyActionForResult(shopperType, () => { return "FavoritesVersionPE"; }, () => { return "FavoritesVersionDB"; }, null, () => { return "FavoritesVersionISP"; }, () => { return "FavoritesVersionISW"; });
            int favoriteVersionStored = RegistryManager.GetIntValue(Registry.CurrentUser, Constants.AddinConfigurationKey, favoriteVersionName);
            // For example, stored 3 and current 4 deletes and stores 4. Current 3 or lower leaves
            // everything alone.
            if (currentFavoriteVersion > favoriteVersionStored)
            {
                shopperType.DeleteFavorites();
                RegistryManager.SetIntValue(Registry.CurrentUser, Constants.AddinConfigurationKey, favoriteVersionName, currentFavoriteVersion);
            }
        }

        public static void DeleteCurrentVersionedCache(this ShopperType shopperType, int currentCacheVersion)
        {
            // Slide maps to CacheVersionPE and Document to CacheVersionDB. Image and Specific
            // yield null.
            string cacheVersionName = shopperType.ApplyActionForResult(() => { return "CacheVersionPE"; }, () => { return "CacheVersionDB"; }, () => { return null; });
            int cacheVersionStored = RegistryManager.GetIntValue(Registry.CurrentUser, Constants.AddinConfigurationKey, cacheVersionName);
            if(currentCacheVersion > cacheVersionStored)
            {
                bool deletionResult = shopperType.DeleteCache();
                // This logs "Cache was  deleted" or "Cache was NOT deleted".
                LoggerX.LogDebugX(logger, string.Format("Cache was {0} deleted", deletionResult ? string.Empty : "NOT"));
                string mxPath = shopperType.MappingXml();
                // The mapping XML goes with the cache. If its deletion fails, that is only logged,
                // so the code continues.
                if (System.IO.File.Exists(mxPath))
                {
                    try
                    {
                        System.IO.File.Delete(mxPath);
                    }
                    catch (System.Exception ex)
                    {
                        logger.LogExceptionTrace(ex, string.Format("{0} cannot be deleted -- ", mxPath));
                    }
                }
                // The new version is stored even when the cache or mapping XML could not be
                // removed, so the deletion is not retried for this version.
                RegistryManager.SetIntValue(Registry.CurrentUser, Constants.AddinConfigurationKey, cacheVersionName, currentCacheVersion);
            }
        }
    }
}
