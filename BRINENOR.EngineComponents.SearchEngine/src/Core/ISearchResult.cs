namespace BRINENOR.EngineComponents.SearchEngine.Core
{
    /// <summary>What a search reports when it finds items (FoundSearchResult, MetaSlideSearchResult).</summary>
    public interface ISearchResult
    {
    }
}
