/*
 * Result carrying found items. The list is created once in the constructor, and callers add to it
 * through the read-only property.
 */
using System.Collections.Generic;
using BRINENOR.EngineComponents.Configurations.Search.Models;

namespace BRINENOR.EngineComponents.SearchEngine.Core.Results
{
    public class FoundSearchResult:
        ISearchResult
    {
        public FoundSearchResult()
        {
            results = new List<FoundItem>();
        }
        private List<FoundItem> results;
        public List<FoundItem> Results { get { return results; } }
    }
}
