/*
 * Holds the search options as a single process-wide instance, created on the first read of
 * Instance. The private constructor keeps any other instance from being made.
 */
using BRINENOR.EngineComponents.Configurations.Search.Enums;

namespace BRINENOR.EngineComponents.Configurations.Search.Models
{
    /// <summary>The user's search options, shared by the panes and the search options form.</summary>
    public class SearchUserSettings
    {
        private static readonly object locker = new object();
        private static SearchUserSettings instance;

        private SearchUserSettings()
        {
        }

        public static SearchUserSettings Instance
        {
            get
            {
                // The lock makes concurrent first reads agree on one instance. The properties
                // themselves are read and written without locking.
                lock (locker)
                {
                    return instance ?? (instance = new SearchUserSettings());
                }
            }
        }

        public bool MatchCase { get; set; }

        public bool SearchGlobal { get; set; }

        public SearchIn SearchIn { get; set; }

        public Rank Rank { get; set; }

        public Match Match { get; set; }
    }
}
