/*
 * Query holding a map from integer index to meta tag string, plus a search config that raises
 * PropertyChanged when it changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BRINENOR.EngineComponents.Configurations.Enums;

namespace BRINENOR.EngineComponents.SearchEngine.Core.Queries
{
    public class MetaSearchQuery
        : ISearchQuery<Dictionary<int, string>>
    {
        private ISearchConfig searchConfig;

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public Dictionary<int, string> Input { get; set; }
        public ShopperType ShopperType { get; set; }
        public ISearchConfig SearchConfig
        {
            get
            {
                return searchConfig;
            }
            set
            {
                // A null value is ignored, and a value equal to the current config under its
                // Equals raises no event. Input and ShopperType never raise one.
                if (value != null && !value.Equals(searchConfig))
                {
                    searchConfig = value;
                    OnPropertyChanged("SearchConfig");
                }
            }
        }
    }
}
