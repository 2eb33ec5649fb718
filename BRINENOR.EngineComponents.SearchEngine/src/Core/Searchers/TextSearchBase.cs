/*
 * Base for text searchers. It turns the query's input string into a dictionary of terms mapped to
 * rank values, and derives a set of single-word tags from it. Both are rebuilt whenever the query
 * reports a change of Input, and the base searcher's config follows the query's config. Derived
 * searchers rank text by the value of the first term found, matched either as a substring or as a
 * whole semicolon-separated entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BRINENOR.EngineComponents.Common.Tags;
using BRINENOR.EngineComponents.Configurations.Search.Enums;
using BRINENOR.EngineComponents.SearchEngine.Core.Queries;
using BRINENOR.EngineComponents.Configurations.Models;

namespace BRINENOR.EngineComponents.SearchEngine.Core.Searchers
{
    internal abstract class TextSearchBase
        : SmartSearchBase
    {
        /// <summary>
        /// terms and tags stay null until the query first reports an Input change, since only that
        /// handler fills them.
        /// </summary>
        protected Dictionary<string, int> terms;
        private Dictionary<string, int> tags;
        public Dictionary<string, int> Tags
        {
            get
            {
                return tags;
            }
        }

        public TextSearchBase(ISearchQuery<string> searchQuery)
            : base(searchQuery.SearchConfig)
        {
            SearchQuery = searchQuery;
            SearchQuery.PropertyChanged -= new PropertyChangedEventHandler(searchQuery_PropertyChanged);
            SearchQuery.PropertyChanged += new PropertyChangedEventHandler(searchQuery_PropertyChanged);
        }

        public ISearchQuery<string> SearchQuery { get; set; }

        private void searchQuery_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Input":
                    terms = GetTerms(SearchQuery.Input);
                    // This must follow the terms update, because tags are derived from the current
                    // terms.
                    tags = ExtractTags();
                    break;
                case "SearchConfig":
                    SearchConfig = SearchQuery.SearchConfig;
                    break;
            }
        }

        private Dictionary<string, int> ExtractTags()
        {
            Dictionary<string, int> tags = new Dictionary<string, int>();
            string term;
            foreach (var kvp in terms)
            {
                term = TagParser.RemoveSymbols(kvp.Key);
                // Terms that still contain a space after symbol removal, such as the whole input
                // phrase, are left out. When several terms reduce to the same tag, the first one
                // keeps its rank.
                if (!tags.ContainsKey(term) && !term.Contains(" "))
                {
                    tags.Add(TagParser.RemoveSymbols(kvp.Key), kvp.Value);
                }
            }
            return tags;
        }

        protected Dictionary<string, int> GetTerms(string text)
        {
            // Keys compare case-insensitively, so words differing only in case collapse to one
            // entry.
            Dictionary<string, int> terms = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            if (string.IsNullOrEmpty(text) || SearchQuery.SearchConfig == null) return terms;

            var input = text.Split(new char[] { ' ' }).Distinct(StringComparer.OrdinalIgnoreCase);

            // Words of two characters or fewer are dropped, e.g. "a" and "of".
            var searchWords = input.Where(item => !string.IsNullOrEmpty(item) && !string.IsNullOrWhiteSpace(item) && item.Length > 2).ToArray();

            int rank = searchWords.Length;
            // Worked example for "red big car", which keeps three words. Exact match gives only
            // the whole text at 1. Any with exact rank gives the text and each word at 1. Any with
            // weighted rank gives text 4, red 3, big 2, car 1. All with weighted rank gives red 3,
            // big 2, car 1, without the whole text.
            if (SearchQuery.SearchConfig.Match == Match.Exact || (SearchQuery.SearchConfig.Match == Match.Any && SearchQuery.SearchConfig.Rank == Rank.Exact))
            {
                terms.Add(text, 1);
            }
            else if (SearchQuery.SearchConfig.Match == Match.Any)
            {
                terms.Add(text, rank + 1);
            }

            if (SearchQuery.SearchConfig.Match == Match.All || SearchQuery.SearchConfig.Match == Match.Any)
            {
                foreach (var searchWord in searchWords)
                {
                    if (!terms.ContainsKey(searchWord))
                    {
                        if (SearchQuery.SearchConfig.Rank == Rank.Weighted)
                        {
                            terms.Add(searchWord, rank);
                            rank--;
                        }
                        else
                        {
                            terms.Add(searchWord,1);
                        }
                    }
                }
            }

            return terms;
        }

        private bool MatchField(string text, string field)
        {
            string[] tags = text.Split(new char[] { ';' });

            foreach (var tag in tags)
            {
                var parseTag = tag.Trim();
                // This is a whole-entry comparison after trimming, so "sea; sunset" matches
                // "sunset" but not "sun".
                bool isMatch = SearchQuery.SearchConfig.MatchCase ? parseTag.Equals(field) : parseTag.Equals(field, StringComparison.OrdinalIgnoreCase);
                if (isMatch)
                {
                    return true;
                }
            }

            return false;
        }

        private bool SearchField(string text, string field)
        {
            // This is a substring search, so "cargo" matches the term "car".
            int index = SearchQuery.SearchConfig.MatchCase ? text.IndexOf(field) : text.IndexOf(field, StringComparison.OrdinalIgnoreCase);
            return index >= 0;
        }

        protected int SearchMatchInText(string textToSearch, Dictionary<string, int> terms)
        {
            return SearchInText(textToSearch, terms, MatchField);
        }

        protected int SearchText(string textToSearch, Dictionary<string, int> terms)
        {
            return SearchInText(textToSearch, terms, SearchField);
        }

        private int SearchInText(string textToSearch, Dictionary<string, int> terms, Func<string, string, bool> searchFunc)
        {
            if (string.IsNullOrEmpty(textToSearch)) return 0;

            // Terms are tried from the lowest value upward and the first hit wins. With weighted
            // ranks the last input word is checked first and the whole phrase, when present, last.
            // Ties keep insertion order.
            foreach (var term in terms.OrderBy(term => term.Value))
            {
                if (searchFunc(textToSearch, term.Key))
                {
                    return term.Value;
                }
            }

            return 0;
        }
    }
}
