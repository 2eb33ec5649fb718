/*
 * Search settings that also act as their own equality comparer, so queries can tell whether an
 * assigned config really differs.
 */
using System.Collections.Generic;
using System.Linq;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Search.Enums;

namespace BRINENOR.EngineComponents.SearchEngine.Core
{
    public class SearchConfig
        : ISearchConfig,
        IEqualityComparer<ISearchConfig>
    {
        private List<RepositoryItem> locations;

        public SearchConfig()
        {
            locations = new List<RepositoryItem>();
        }

        public bool MatchCase { get; set; }

        public Rank Rank { get; set; }

        public Match Match { get; set; }

        public SearchIn SearchIn { get; set; }

        public List<RepositoryItem> SearchLocations { get { return locations; } }

        public bool IsSearchMetaTag  { get; set; }

        public override bool Equals(object obj)
        {
            return Equals(this, (ISearchConfig)obj);
        }

        public override int GetHashCode()
        {
            return GetHashCode(this);
        }

        /// <summary>
        /// IsSearchMetaTag is not compared, and the locations must match in the same order. A null
        /// on either side gives false.
        /// </summary>
        public bool Equals(ISearchConfig x, ISearchConfig y)
        {
            if (x == null || y == null) return false;

            return x.MatchCase == y.MatchCase && x.Rank == y.Rank && x.Match == y.Match &&
                    x.SearchIn == y.SearchIn && x.SearchLocations.SequenceEqual(y.SearchLocations);
        }

        public int GetHashCode(ISearchConfig obj)
        {
            if (obj == null) return 0;

            // The four settings are XORed together, then each location is folded in as val * 31 +
            // hash with wraparound. With no locations the result is just the XOR, and null entries
            // add 0.
            var val = obj.MatchCase.GetHashCode() ^ obj.Rank.GetHashCode() ^ obj.Match.GetHashCode() ^ obj.SearchIn.GetHashCode();
            foreach (var item in obj.SearchLocations) val = unchecked(val * 31 + (item == null ? 0 : item.GetHashCode()));
            return val.GetHashCode();
        }
    }
}
