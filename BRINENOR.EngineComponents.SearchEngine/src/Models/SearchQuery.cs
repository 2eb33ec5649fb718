/*
 * A text query plus its settings, which it turns into a ranked term dictionary. Setting
 * TextToSearch, Rank or Match rebuilds Terms and TopRank from the current values of all three, so
 * changing any of them keeps Terms in step. GetRank then looks up a field's weight in Terms,
 * case-insensitively, and returns 0 when it is missing. FilterAction, ShopperType and
 * OfficeApplication are fixed at construction.
 */
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Search.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BRINENOR.EngineComponents.SearchEngine.Models
{
	public class SearchQuery
	{
        private string textToSearch = string.Empty;
        private Rank currentRank = Rank.None;
        private Match currentMatch = Match.All;
        private List<Configurations.Models.RepositoryItem> searchLocations = null;

        public SearchQuery(string textToSearch, OfficeApplication applicationType, ShopperType shopperType, Func<FileInfo, bool> filterAction, SearchEngine.Enums.Index index = SearchEngine.Enums.Index.Tokenized, Rank rank = Rank.Descending, Match match = Match.All, SearchIn searchIn = SearchIn.FileName, bool matchCase = false)
        {
            searchLocations = new List<Configurations.Models.RepositoryItem>();

            // The text is set while Rank and Match still hold None and All, and Terms is rebuilt
            // again when the next two setters run, so it ends up matching the arguments.
            TextToSearch = textToSearch;

            OfficeApplication = applicationType;
            ShopperType = shopperType;
            FilterAction = filterAction;

            Index = index;
            Rank = rank;
            Match = match;
            MatchCase = matchCase;
            SearchIn = searchIn;
        }
		public string TextToSearch
		{
			get
			{
				return textToSearch;
			}
			set
			{
				textToSearch = value;
				Terms = GetTerms(value, Rank, Match);
			}
		}		
		public Enums.Index Index { get; set; }

		public Rank Rank 
		{
			get
			{
				return currentRank;
			}
			set
			{
				currentRank = value;
				Terms = GetTerms(this.TextToSearch, value, Match);
			}
		}
		public Match Match
		{
			get
			{
				return currentMatch;
			}
			set
			{
				currentMatch = value;
				Terms = GetTerms(this.TextToSearch, Rank, value);
			}
		}
		public bool MatchCase { get; set; }

		public List<Configurations.Models.RepositoryItem> SearchLocations {
			get
			{
				return searchLocations;
			}
		}
		public SearchIn SearchIn { get; set; }
		internal OfficeApplication OfficeApplication { get; private set; }
		internal ShopperType ShopperType { get; private set; }
		/// <summary>
		/// Each key is either the whole query text or a single word, and each value is that key's
		/// rank weight.
		/// </summary>
		internal Dictionary<string, int> Terms { get; private set; }
		/// <summary>
		/// The highest weight in Terms. An empty or null text leaves the previous value unchanged.
		/// </summary>
		internal int TopRank { get; private set; }

		private Func<FileInfo, bool> filterAction;

		internal Func<FileInfo, bool> FilterAction
		{
			get
			{
                return filterAction;
			}
			private set
			{
				filterAction = value;
			}
		}		

		internal int GetRank(string field)
		{
			if (Terms.ContainsKey(field))
			{
				return Terms[field];
			}
			else
				return 0;
		}
        /// <summary>
        /// Builds the term weights. For example, "a red car" with All and Descending drops "a" as
        /// too short, so max is 2; the whole phrase gets 3, then "red" 2 and "car" 1, and TopRank
        /// is 3. Exact, or All with Rank.None, keeps only the whole phrase at weight 1. Any leaves
        /// out the phrase and weights each word, or gives every word 1 when not Descending.
        /// </summary>
        private Dictionary<string, int> GetTerms(string text, Rank rank, Match match)
        {
            Dictionary<string, int> dictionary = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            
            if (!string.IsNullOrEmpty(text))
            {
                // Splits on single spaces only and drops repeats whatever their case, keeping the
                // first occurrence.
                IEnumerable<string> items = text.Split(' ').Distinct(StringComparer.OrdinalIgnoreCase);
                // Blank tokens and words of two characters or fewer are dropped.
                string[] terms = items.Where(item => !string.IsNullOrEmpty(item) && !string.IsNullOrWhiteSpace(item) && item.Length > 2).ToArray() as string[];

                int max = terms.Length;
                
                TopRank = max;

                if (match == Match.Exact || (match == Match.All && rank == Rank.None))
                {
                    dictionary.Add(text, 1);
                    TopRank = 1;
                }
                else if (match == Match.All)
                {
                    // The whole phrase ranks one above the best single word.
                    dictionary.Add(text, (terms.Length + 1));
                    TopRank = (terms.Length + 1);
                }

                if (match == Match.Any || match == Match.All)
                {
                    foreach(string term in terms)
                    {
                        // Skips a word that equals the whole text, as in a one-word query under
                        // All, so the phrase weight is kept and Add does not throw on the
                        // duplicate.
                        if(!dictionary.ContainsKey(term))
                        {
                            // Under Descending, earlier words weigh more, counting down from the
                            // word count to 1.
                            if(rank == Rank.Descending)
                            {
                                dictionary.Add(term, max);
                                max--;
                            }
                            else
                            {
                                dictionary.Add(term, 1);
                            }
                        }
                    }
                }
            }

            return dictionary;
        }
    }
}
