/*
 * Base for searchers driven by a query whose input maps integer indexes to strings. It hands the
 * query's config to the base searcher and keeps that config in step whenever the query reports a
 * new one.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BRINENOR.EngineComponents.SearchEngine.Core.Queries;
using BRINENOR.EngineComponents.Configurations.Models;

namespace BRINENOR.EngineComponents.SearchEngine.Core.MetaSearchers
{
    internal abstract class MetaSearchBase
        : SmartSearchBase
    {
        public MetaSearchBase(ISearchQuery<Dictionary<int, string>> searchQuery)
            : base(searchQuery.SearchConfig)
        {
            SearchQuery = searchQuery;
            // Removing the handler before adding it keeps this instance subscribed to the query at
            // most once.
            SearchQuery.PropertyChanged -= new PropertyChangedEventHandler(SearchQuery_PropertyChanged);
            SearchQuery.PropertyChanged += new PropertyChangedEventHandler(SearchQuery_PropertyChanged);
        }

        public ISearchQuery<Dictionary<int, string>> SearchQuery { get; set; }

        private void SearchQuery_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SearchConfig":
                    SearchConfig = SearchQuery.SearchConfig;
                    break;
            }
        }
    }
}
