/*
 * Finds slides in visible presentation files whose link meta tag equals one of the query's input
 * strings. Each file's parsed metadata is read from an XML cache under the matching cache
 * repository. When that cache can't be read, the file is parsed and the cache is written. Matches
 * become MetaSlide entries that pair the slide's index with the input key, and they are reported
 * in one callback per file.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.OpenXML.Factory;
using BRINENOR.EngineComponents.SearchEngine.Core.Queries;
using BRINENOR.EngineComponents.SearchEngine.Core.Results;
using BRINENOR.EngineComponents.SearchEngine.Models;

namespace BRINENOR.EngineComponents.SearchEngine.Core.MetaSearchers
{
    internal class MetaSlideSearch
        : MetaSearchBase
    {
        private MetaSearchQuery searchQuery;

        public MetaSlideSearch(MetaSearchQuery searchQuery)
            : base(searchQuery)
        {
            this.searchQuery = searchQuery;
        }

        protected override bool Filter(FileInfo file)
        {
            return (file.IsPresentation() && (file.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden);
        }

        protected override void SearchFile(FileInfo file, RepositoryItem repository, AsyncOperation asyncOperation, SearchAsyncContext asyncContext)
        {
            IParser<BaseData> searchParser = ParserFactory.CreateInstance(file.FullName, file.FullName.GetIdentifier());

            // The cache entry is picked by repository and by the identifier of the repository's
            // path, and the cache file name is the file's own identifier plus .xml.
            var cache = Settings.Instance.CacheRepositories.FirstOrDefault(cache2 => cache2.Repository == repository.Repository && cache2.Identifier.Equals(repository.Path.GetIdentifier()));
            string cachefile = cache.CachePath + @"\" + file.FullName.GetIdentifier() + ".xml";

            if (!searchParser.Deserialize(cachefile))
            {
                searchParser.Parse();
                searchParser.Serialize(cachefile);
            }

            MetaSlideSearchResult result = new MetaSlideSearchResult();
            if (searchParser.IsAdminMetaSource)
            {
                foreach (SlideData slideData in searchParser.MetaData)
                {
                    if (asyncContext.IsCancelling)
                    {
                        break;
                    }

                    // Every input key whose value equals the tag yields an entry, using a
                    // case-sensitive comparison. So {0:"intro", 3:"intro"} against slide 5 tagged
                    // "intro" gives (destination 0, source 5) and (destination 3, source 5).
                    foreach (int destinationIndex in from kvp in searchQuery.Input where kvp.Value.Equals(slideData.LinkMetaTag) select kvp.Key)
                    {
                        result.Results.Add(new MetaSlide() { Filename = searchParser.Source, DestinationIndex = destinationIndex, SourceIndex = slideData.Index });
                    }
                }

                if (result.Results.Count > 0)
                {
                    FireResultFoundCallback(result, asyncOperation);
                }
            }
        }
    }
}
