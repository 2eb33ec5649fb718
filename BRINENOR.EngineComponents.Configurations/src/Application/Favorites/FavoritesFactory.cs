using BRINENOR.EngineComponents.Configurations.Enums;

namespace BRINENOR.EngineComponents.Configurations.Application.Favorites
{
    /// <summary>
    /// A factory for <see cref="IFavoritesList"/>
    /// </summary>
    public static class FavoritesFactory
    {
        /// <summary>
        /// Gets an instance of an class that implements the <see cref="IFavoritesList"/>
        /// </summary>
        /// <returns>Returns the instance of the <see cref="IFavoritesList"/> impelementation</returns>
        public static IFavoritesList CreateInstance(ShopperType shopperType)
        {
            // Every supported kind gets the same FavoritesList class. Any other ShopperType
            // returns null, so callers must check the result.
            switch (shopperType)
            {
                case ShopperType.Slide:
                    return new FavoritesList(shopperType);
                case ShopperType.Document:
                    return new FavoritesList(shopperType);
                case ShopperType.Image:
                    return new FavoritesList(shopperType);
            }

            return null;
        }
    }
}
