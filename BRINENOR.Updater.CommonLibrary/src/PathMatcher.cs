/*
 * Maps regular-expression patterns to PathMatch entries, each holding a target path, a priority
 * and an error message, and returns every entry whose pattern matches a given path. Patterns are
 * kept in a list, so one pattern text can be added several times with different entries.
 * GetPatternItem and Exists compare pattern text exactly, while Match treats each pattern as a
 * case-insensitive regex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
namespace BRINENOR.Updater.CommonLibrary
{
    public class PathMatcher
    {
        public class PathMatch
        {
            public string Path { get; set; }
            public int Priority { get; set; }

            public string ErrorMessage { get; set; }
        }


        private List<KeyValuePair<string, PathMatch>> patterns = new List<KeyValuePair<string, PathMatch>>();



        public void AddPattern(string pattern, string path, int priority,string errorMessage="")
        {
            AddPattern(pattern, new PathMatch() { Priority = priority, Path = path, ErrorMessage=errorMessage });
        }

        public void AddPattern(string pattern, PathMatch pathMatchItem)
        {
            this.patterns.Add(new KeyValuePair<string, PathMatch>(pattern, pathMatchItem));
        }

        public List<PathMatch> GetPatternItem(string pattern)
        {
            // Returns all entries stored under exactly this pattern string, or a new empty list;
            // never null.
            var lst = this.patterns.FindAll(item => string.Equals(item.Key, pattern)).Select(it => it.Value).ToList();
            if(lst.Count > 0)
            {
                return lst;
            }
            return new List<PathMatch>();
        }

        public void Clear()
        {
            this.patterns.Clear();
        }

        public bool Exists(string key)
        {
            return this.patterns.Exists(item => string.Equals(item.Key, key));
        }

        /// <summary>
        /// OrderBy is stable, so entries with equal priority keep the order they were added in. For
        /// example, priorities 2, 0, 2 come out as the second entry, then the first, then the
        /// third.
        /// </summary>
        public IList<PathMatch> Match(String path)
        {
            //order by priority - 0 being the highest priority(18-03-2013
            IOrderedEnumerable<KeyValuePair<string, PathMatch>> matches = patterns.OrderBy(o => o.Value.Priority);
            List<PathMatch> rslt = new List<PathMatch>();
            foreach (KeyValuePair<string, PathMatch> pair in matches)
            {
                // Each pattern is compiled again on every call and is unanchored, so it matches
                // anywhere in the path. An invalid pattern throws here, not in AddPattern.
                Regex objAlphaPattern = new Regex(pair.Key,RegexOptions.IgnoreCase);
                Match objMatch = objAlphaPattern.Match(path);
                if (objMatch.Success)
                {
                    rslt.Add(pair.Value);
                }
            }

            return rslt;
        }
    }
}
