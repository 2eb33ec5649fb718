using BRINENOR.EngineComponents.Configurations.Search.Enums;

namespace BRINENOR.EngineComponents.Configurations.Enums
{
    /// <summary>The parts of an item the search box looks in, as search locations.</summary>
    public static class SearchBoxEnum
    {
        public const SearchIn Name = SearchIn.Name;
        public const SearchIn Title = SearchIn.Title;
        public const SearchIn Description = SearchIn.Description;
        public const SearchIn Content = SearchIn.Content;
    }
}
