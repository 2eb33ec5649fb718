/*
 * Free-text query whose Input and SearchConfig raise PropertyChanged on change, which
 * TextSearchBase listens to in order to rebuild its terms and refresh its config.
 */
using System;
using System.ComponentModel;
using BRINENOR.EngineComponents.Configurations.Enums;

namespace BRINENOR.EngineComponents.SearchEngine.Core.Queries
{
    public class TextSearchQuery
        : ISearchQuery<string>
    {
        #region Notify

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        private string input;
        public string Input
        {
            get
            {
                return input;
            }
            set
            {
                // Uses an ordinal comparison, so a case-only edit still counts as a change and
                // raises the event.
                if (value != input)
                {
                    input = value;
                    OnPropertyChanged("Input");
                }
            }
        }
        public ShopperType ShopperType { get; set; }

        private ISearchConfig searchConfig;
        public ISearchConfig SearchConfig
        {
            get
            {
                return searchConfig;
            }
            set
            {
                // SearchConfig.Equals leaves out IsSearchMetaTag, so that flag is compared on its
                // own and toggling it alone still raises the event. The flag is only read when
                // Equals reports a match, so a null current config is never dereferenced.
                if (value != null && (!value.Equals(searchConfig) || value.IsSearchMetaTag != searchConfig.IsSearchMetaTag))
                {
                    searchConfig = value;
                    OnPropertyChanged("SearchConfig");
                }
            }
        }
    }
}
