/*
 * Searches visible documents and reports each match as a single found item carrying its rank. When
 * the config's IsSearchMetaTag is set, only the document's meta tags are searched. Otherwise the
 * filename, description and body text are tried in turn, as far as the SearchIn flags allow. A
 * rank of zero means no match, and nothing is reported.
 */
using System.IO;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Search.Models;
using BRINENOR.EngineComponents.SearchEngine.Core.Queries;
using BRINENOR.EngineComponents.SearchEngine.Core.Results;
using BRINENOR.EngineComponents.SearchEngine.Models;
using System.ComponentModel;
using BRINENOR.EngineComponents.OpenXML.Word;

namespace BRINENOR.EngineComponents.SearchEngine.Core.Searchers
{
    internal class DocumentSearch
        : TextSearchBase
    {
        private TextSearchQuery searchQuery;

        public DocumentSearch(TextSearchQuery searchQuery)
            : base(searchQuery)
        {
            this.searchQuery = searchQuery;
        }

        protected override bool Filter(FileInfo file)
        {
            return (file.IsDocument() && (file.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden);
        }

        protected override void SearchFile(FileInfo file, RepositoryItem repository, AsyncOperation asyncOperation, SearchAsyncContext asyncContext)
        {
            int rank = 0;

            if (searchQuery.SearchConfig.IsSearchMetaTag)
            {
                rank = SearchFileByMetaTagOnly(file);
            }
            else
            {

                rank = SearchFileBySearchOptions(file);
            }

            if (rank > 0)
            {
                var result = new FoundSearchResult();
                result.Results.Add(new FoundItem(file.FullName, repository, rank, 0));
                FireResultFoundCallback(result, asyncOperation);
            }
        }

        protected int SearchFileByMetaTagOnly(FileInfo file)
        {
            int rank = 0;
            if (!asyncContext.IsCancelling)
            {
                rank = WordXml.SearchMetaTags(file, terms, SearchText);
            }
            return rank;
        }

        protected int SearchFileBySearchOptions(FileInfo file)
        {
            int rank = 0;

            // SearchIn is treated as flags. Each stage runs only if its flag is set, no earlier
            // stage matched and the search is not being cancelled, so the first matching source
            // sets the rank.
            if (!asyncContext.IsCancelling && rank == 0 && (searchQuery.SearchConfig.SearchIn & Configurations.Search.Enums.SearchIn.FilenameOnly) == Configurations.Search.Enums.SearchIn.FilenameOnly)
            {
                // Filename matching is a substring search over the weighted terms built from the
                // query input.
                rank = SearchText(file.Name, terms);
            }

            if (!asyncContext.IsCancelling && rank == 0 && (searchQuery.SearchConfig.SearchIn & Configurations.Search.Enums.SearchIn.DocumentDescriptionOnly) == Configurations.Search.Enums.SearchIn.DocumentDescriptionOnly)
            {
                // SearchText is passed in so the description and body are matched with the same
                // substring and case rules as the filename.
                rank = WordXml.SearchDescription(file, terms, SearchText);
            }

            if (!asyncContext.IsCancelling && rank == 0 && (searchQuery.SearchConfig.SearchIn & Configurations.Search.Enums.SearchIn.DocumentText) == Configurations.Search.Enums.SearchIn.DocumentText)
            {
                rank = WordXml.SearchDocument(file, terms, SearchText);
            }

            return rank;
        }
    }
}
