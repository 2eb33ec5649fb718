/*
 * Result carrying the slide pairings found in one presentation. The list exists from construction
 * and the searcher fills it in place.
 */
using System.Collections.Generic;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Search.Models;

namespace BRINENOR.EngineComponents.SearchEngine.Core.Results
{
    public class MetaSlideSearchResult
        : ISearchResult
    {
        public MetaSlideSearchResult()
        {
            results = new List<MetaSlide>();
        }
        private List<MetaSlide> results;
        public List<MetaSlide> Results { get { return results; } }
    }
}
