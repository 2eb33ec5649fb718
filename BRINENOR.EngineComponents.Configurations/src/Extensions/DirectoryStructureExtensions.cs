using System;
using System.IO;
using System.Net;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Enums;

namespace BRINENOR.EngineComponents.Configurations.Extensions
{
    /// <summary>
    /// The folders below the user's ValroTor folder where preferences, repository lists,
    /// favourites and the per-type caches are kept. Each getter creates its folder.
    /// </summary>
    public static class DirectoryStructureExtensions
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public static string Preferences { get { return DirectoryHelper.CreateDirectory(@"\Preferences"); } }

        public static string Repositories { get { return DirectoryHelper.CreateDirectory(@"\Repositories"); } }

        public static string Favorites { get { return DirectoryHelper.CreateDirectory(@"\Favorites"); } }

        /// <summary>The cache folder of one content type, e.g. ...\ValroTor\Cache\SDPE.</summary>
        public static string Cache(this ShopperType shopperType)
        {
            return DirectoryHelper.CreateDirectory(@"\Cache" + shopperType.Engine());
        }

        /// <summary>The cache of the predefined repositories: one folder per cache identifier.</summary>
        public static string Predefined(this ShopperType shopperType)
        {
            return DirectoryHelper.CreateDirectory(@"\Cache" + shopperType.Engine() + @"\Predefined");
        }

        /// <summary>The cache of the user's own repositories: one folder per cache identifier.</summary>
        public static string Custom(this ShopperType shopperType)
        {
            return DirectoryHelper.CreateDirectory(@"\Cache" + shopperType.Engine() + @"\Custom");
        }

        /// <summary>Deletes the content type's cache folder; false when it could not be deleted.</summary>
        public static bool DeleteCache(this ShopperType shopperType)
        {
            var path = DirectoryHelper.GetDirectory(@"\Cache" + shopperType.Engine());
            try
            {
                if (Directory.Exists(path)) Directory.Delete(path, true);
                return true;
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex, string.Format("Deleting cache {0} --", path));
                return false;
            }
        }

        /// <summary>Deletes the content type's favourites file.</summary>
        public static void DeleteFavorites(this ShopperType shopperType)
        {
            var path = shopperType.FavoritesXml();
            try
            {
                if (File.Exists(path)) File.Delete(path);
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex, string.Format("Deleting favorites {0} --", path));
            }
        }

        /// <summary>Downloads the file at url to path; false when the download fails.</summary>
        public static bool DownloadImageFromUrl(string url, string path)
        {
            try
            {
                using (var client = new WebClient())
                {
                    client.DownloadFile(url, path);
                }
                return File.Exists(path);
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex, string.Format("Downloading {0} --", url));
                return false;
            }
        }
    }
}
