using System;


namespace BRINENOR.EngineComponents.UserInterface.Delegates
{
    /// <summary>
    /// Event args for doing a search request
    /// </summary>
    public class SearchEventArgs:EventArgs
    {
        /// <summary>
        /// The search term
        /// </summary>
        private string searchText;

        /// <summary>
        /// Gets or sets the search text.
        /// </summary>
        /// <value>The search text.</value>
        public string SearchText
        {
            get
            {
                // SearchText is null until set, and nothing here trims or validates it.
                return searchText;
            }
            set
            {
                searchText = value;
            }
        }
    }
}
