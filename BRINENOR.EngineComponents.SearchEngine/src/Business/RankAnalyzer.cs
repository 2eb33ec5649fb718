/*
 * Looks up a stored integer rank for a field and returns 0 for unknown fields.
 */
using BRINENOR.EngineComponents.Configurations.Search.Enums;
using BRINENOR.EngineComponents.SearchEngine.Models;
using System;
using System.Collections.Generic;

namespace BRINENOR.EngineComponents.SearchEngine.Business
{
    [Obsolete("No need for this class yet.")]
    internal class RankAnalyzer
    {
        private Dictionary<string, int> rankedTerms;

        public RankAnalyzer(Dictionary<string, int> terms = null)
        {
            rankedTerms = new Dictionary<string, int>();
            if (terms != null)
            {
                // Keeps the caller's dictionary instance, so later changes to it show up in
                // GetRank.
                rankedTerms = terms;
            }
        }

        public int GetRank(string field)
        {
            // A null field throws, as Dictionary rejects null keys.
            if (rankedTerms.ContainsKey(field))
            {
                return rankedTerms[field];
            }
            return 0;
        }
    }
}
