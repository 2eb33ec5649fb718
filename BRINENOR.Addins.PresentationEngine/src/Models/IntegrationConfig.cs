/*
 * Fixed version numbers for cache and favorites deletion, exposed as read-only static properties.
 */
namespace BRINENOR.Addins.PresentationEngine.Models
{
    public static class IntegrationConfig
    {
        public static int CacheDeletedVersion { get { return 8; } }

        public static int FavoritesDeletedVersionPE { get { return 1; } }

        public static int FavoritesDeletedVersionIS { get { return 1; } }
    }
}
