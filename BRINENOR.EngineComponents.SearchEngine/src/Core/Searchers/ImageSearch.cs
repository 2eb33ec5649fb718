/*
 * Searches images either on disk or through a remote media API, and reports matches as found
 * items. A null file selects the API path, where every media file the service returns for the
 * terms becomes its own result and callback. For local visible images, the rank comes from one of
 * two sources. It is either whole-tag matching of the image's meta tags, or a substring search
 * over the file name, optionally extended with its metadata tag and description.
 */
using System.IO;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Search.Models;
using BRINENOR.EngineComponents.SearchEngine.Core.Queries;
using BRINENOR.EngineComponents.SearchEngine.Core.Results;
using BRINENOR.EngineComponents.SearchEngine.Models;
using System.ComponentModel;
using System.Linq;
using BRINENOR.EngineComponents.CommonLibrary.API;
using BRINENOR.EngineComponents.Common.Extension;
using BRINENOR.EngineComponents.Common.Tags;
using BRINENOR.EngineComponents.Skyfish.Model.Search.Response;
using BRINENOR.EngineComponents.Skyfish;

namespace BRINENOR.EngineComponents.SearchEngine.Core.Searchers
{
    internal class ImageSearch
        : TextSearchBase
    {
        private TextSearchQuery searchQuery;

        public ImageSearch(TextSearchQuery searchQuery)
            : base(searchQuery)
        {
            this.searchQuery = searchQuery;
        }

        protected override bool Filter(FileInfo file)
        {
            return (file.IsImage() && (file.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden);
        }

        protected override void SearchFile(FileInfo file, RepositoryItem repository, AsyncOperation asyncOperation, SearchAsyncContext asyncContext)
        {
            if (null == file)
            {
                SearchFile_Api(repository, asyncOperation, asyncContext);
            }
            else
            {
                SearchFile_Local(file, repository, asyncOperation, asyncContext);
            }
        }

        protected void SearchFile_Local(FileInfo file, RepositoryItem repository, AsyncOperation asyncOperation, SearchAsyncContext asyncContext)
        {
            int rank = 0;

            // The rank is the value of the first matching term, so zero means the image is
            // skipped.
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

        protected void SearchFile_Api(RepositoryItem repository, AsyncOperation asyncOperation, SearchAsyncContext asyncContext)
        {
            Skyfish.Wrapper apiWrapper = repository.ItemApi.Wrapper as Skyfish.Wrapper;
            // The API receives the term dictionary and the repository's thumbnail size, and no
            // local ranking is applied to its results.
            Media response = apiWrapper.SearchFiles(terms, repository.ItemApi.ImageThumbnailSize);
            foreach (MediaFields mediaFile in response)
            { 
                var result = new FoundSearchResult();
                // Keywords are joined into one string with TagParser.MetatagDelimiter. The item
                // keeps the service's id, name, thumbnail URL, title, folder and creation time.
                result.Results.Add(new FoundItem(repository, new CommonLibrary.API.Item() { FileId = mediaFile.UniqueMediaId, FileName = mediaFile.Filename, FileThumbnailUrl = mediaFile.ThumbnailUrl, FileTitle = mediaFile.Title, FileKeywords = string.Join(TagParser.MetatagDelimiter, mediaFile.Keywords), FolderId = mediaFile.FolderId, Created = mediaFile.Created }));
                FireResultFoundCallback(result, asyncOperation);
            }
        }

        private int SearchFileBySearchOptions(FileInfo file)
        {
            Common.Tags.NoteContent noteContent = file.FullName.ParseMetadataTagsOnly(Common.Tags.TagParser.FormatType.PlainText);
            string source = file.Name;
            // Without the ImageMetadataTagOnly flag only the file name is searched. With it, the
            // tag and description are appended after spaces, e.g. "beach.jpg sunset sea".
            if ((searchQuery.SearchConfig.SearchIn & Configurations.Search.Enums.SearchIn.ImageMetadataTagOnly) == Configurations.Search.Enums.SearchIn.ImageMetadataTagOnly)
            {
                source = source + " " + noteContent.Tag + " " +noteContent.Description;
            }

            return SearchText(source, terms);
        }

        private int SearchFileByMetaTagOnly(FileInfo file)
        {
            Common.Tags.NoteContent noteContent = file.FullName.ParseMetadataMetaTagsOnly(Common.Tags.TagParser.FormatType.PlainText);

            // An image without meta tags cannot match in this mode.
            if (string.IsNullOrWhiteSpace(noteContent.Tag))
            {
                return 0;
            }
            else
            {
                var parseTags = noteContent.Tag.SplitNotesTags("; ");
                // Matching compares the symbol-stripped single-word tags against whole
                // semicolon-separated entries, so a tag "seaside" does not match the term "sea".
                return SearchMatchInText(parseTags.Tag, this.Tags);
            }
        }
    }
}
