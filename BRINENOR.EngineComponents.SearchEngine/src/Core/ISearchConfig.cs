/*
 * Search settings shared by queries: case matching, ranking, match mode, which slide parts to
 * search, the repositories to search and a tag-only switch.
 */
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Search.Enums;
using System.Collections.Generic;

namespace BRINENOR.EngineComponents.SearchEngine.Core
{
    public interface ISearchConfig : IEqualityComparer<ISearchConfig>
    {
        bool MatchCase { get; set; }

        Rank Rank { get; set; }
        Match Match { get; set; }
        SearchIn SearchIn { get; set; }

        /// <summary>
        /// Get-only, so callers fill this list in place.
        /// </summary>
        List<RepositoryItem> SearchLocations { get;}
        bool IsSearchMetaTag { get; set; }
    }
}
