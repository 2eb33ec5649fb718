/*
 * Picks the searcher for a query from its shopper type and its concrete query class. PowerPoint
 * text queries get a SlideSearch, and every other PowerPoint query is handed to a MetaSlideSearch
 * as a MetaSearchQuery. Word and Image take only TextSearchQuery and get a DocumentSearch or an
 * ImageSearch.
 */
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.SearchEngine.Core.MetaSearchers;
using BRINENOR.EngineComponents.SearchEngine.Core.Queries;
using BRINENOR.EngineComponents.SearchEngine.Core.Searchers;

namespace BRINENOR.EngineComponents.SearchEngine.Core
{
    public static class SearchFactory
    {
        public static SmartSearchBase CreateInstance<T>(ISearchQuery<T> searchQuery)
        {
            switch (searchQuery.ShopperType)
            {
                case ShopperType.PowerPoint:
                    if (searchQuery is TextSearchQuery)
                    {
                        return new SlideSearch(searchQuery as TextSearchQuery);
                    }

                    return new MetaSlideSearch(searchQuery as MetaSearchQuery);
                case ShopperType.Word:
                    if (searchQuery is TextSearchQuery)
                    {
                        return new DocumentSearch(searchQuery as TextSearchQuery);
                    }

                    break;
                case ShopperType.Image:
                    if (searchQuery is TextSearchQuery)
                    {
                        return new ImageSearch(searchQuery as TextSearchQuery);
                    }
                    break;
                default:
                    break;
            }

            // Unlisted shopper types, and non-text queries for Word or Image, fall through to
            // here, so callers must check for null.
            return null;
        }
    }
}
