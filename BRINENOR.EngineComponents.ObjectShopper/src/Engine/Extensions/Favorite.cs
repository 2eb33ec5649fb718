/*
 * Decides whether a saved favourite is kept. Items with a repository key are passed with their
 * looked-up repository to Skyfish.UpdateItem, whose result is returned. Other items are kept only
 * when the source file exists and the source path contains the path of a predefined or custom
 * repository; shopperType selects which of the two repository checks applies.
 */
namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions
{
    using System.IO;

    using Configurations.Application.Business;
    using Configurations.Enums;
    using Configurations.Models;
    using Configurations.Models.Data;


    public static class Favorite
    {
        #region Public Functions

        /// <summary>
        /// Returns true to keep a favourite. Items with a repository key are decided by
        /// Skyfish.UpdateItem.
        /// </summary>
        public static bool FavoritesFilter(this /* Model wise filter */ BaseData favoriteData, ShopperType shopperType)
        {
            // For Cloud Files
            if (!string.IsNullOrWhiteSpace(favoriteData.RepositoryKey))
            {
                var repository = Settings.Instance.GetApiRepositoryByKey(favoriteData.RepositoryKey);
                // Whatever UpdateItem returns is the final answer; the file and path checks below
                // are skipped.
                return Skyfish.UpdateItem(repository, favoriteData);
            }

            // For Emunerations
            return !(!File.Exists(favoriteData.Source) 
                     || AppropriateAction.ApplyActionForResult(shopperType, () => !Settings.Instance.PredefinedRepositories.Exists(repo => favoriteData.Source.Contains(repo.Path)) && !Settings.Instance.CustomRepositories.Exists(repo => favoriteData.Source.Contains(repo.Path)),
                                                                        () => !Settings.Instance.PredefinedImageRepositories.Exists(repo => favoriteData.Source.Contains(repo.Path)) && !Settings.Instance.CustomImageRepositories.Exists(repo => favoriteData.Source.Contains(repo.Path))));
        }

        #endregion Public Functions
    }
}
