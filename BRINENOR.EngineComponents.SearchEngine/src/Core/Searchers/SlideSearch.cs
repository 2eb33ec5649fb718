/*
 * Searches presentation files slide by slide for a text query and reports hits through the base
 * class's found callback. Each file is parsed once, and its parsed form is cached as XML in the
 * repository's cache folder and reused on later searches. A query made of a single GUID term is
 * treated as a link meta-tag lookup, and only files whose parser reports an admin meta source are
 * searched this way. Otherwise each slide is matched either against the query's tags alone or
 * against title, notes, tags and content as the SearchIn flags allow. Every loop stops early once
 * the shared async context is cancelling.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.Configurations.Search.Models;
using BRINENOR.EngineComponents.OpenXML.Factory;
using BRINENOR.EngineComponents.SearchEngine.Core.Queries;
using BRINENOR.EngineComponents.SearchEngine.Core.Results;
using BRINENOR.EngineComponents.SearchEngine.Models;
using GravityCommonExtension=BRINENOR.EngineComponents.Common.Extension;
using GravityCommonTags=BRINENOR.EngineComponents.Common.Tags;

namespace BRINENOR.EngineComponents.SearchEngine.Core.Searchers
{
    internal class SlideSearch : TextSearchBase
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Kept as TextSearchQuery so SearchConfig can be read without casting.
        /// </summary>
        private TextSearchQuery searchQuery;

        public SlideSearch(TextSearchQuery searchQuery)
            : base(searchQuery)
        {
            this.searchQuery = searchQuery;
        }

        /// <summary>
        /// Only presentation files that are not hidden are searched.
        /// </summary>
        protected override bool Filter(FileInfo file)
        {
            return file.IsPresentation() && (file.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden;
        }

        protected override void SearchFile(FileInfo file, RepositoryItem repository, AsyncOperation asyncOperation, SearchAsyncContext asyncContext)
        {
            var parser = ParserFactory.CreateInstance(file.FullName, file.FullName.GetIdentifier());

            // The cache entry must match both the repository and the identifier derived from the
            // repository path.
            var cache = Settings.Instance.CacheRepositories.FirstOrDefault(c => c.Repository == repository.Repository && c.Identifier.Equals(repository.Path.GetIdentifier()));

            // The XML file is named from the presentation's path identifier, so each presentation
            // has its own cache file inside the cache folder.
            var xmlPath = cache.CachePath + "\\" + file.FullName.GetIdentifier() + ".xml";

            // A cache file that deserializes is reused; otherwise the presentation is parsed and
            // its cache file is written for next time.
            if (!parser.Deserialize(xmlPath))
            {
                parser.Parse();
                parser.Serialize(xmlPath);
            }

            var foundResult = new FoundSearchResult();
            Guid guid = Guid.Empty;
            // True only when there is exactly one term and it parses as a GUID, for example a
            // query made of one GUID string.
            bool searchByMetaTag = terms.Count == 1 && Guid.TryParse(terms.ElementAt(0).Key, out guid);

            // A GUID query against a file whose parser is not an admin meta source skips the whole
            // file, and no callback fires.
            if (!searchByMetaTag || (searchByMetaTag && parser.IsAdminMetaSource))
            {
                if (searchQuery.SearchConfig.IsSearchMetaTag)
                {
                    SearchFileByMetaTagOnly(parser, foundResult, file, repository);
                }
                else
                {
                    SearchFileBySearchOptions(parser, foundResult, file, repository, searchByMetaTag, guid);
                }

                // The callback fires once per file, and only when at least one slide matched.
                if (foundResult.Results.Count != 0)
                {
                    FireResultFoundCallback(foundResult, asyncOperation);
                }
            }
        }

        /// <summary>
        /// Walks the parsed slides and adds at most one FoundItem per slide. In GUID mode a slide
        /// matches when its LinkMetaTag equals the GUID text. Otherwise the slide's title, notes,
        /// tags and content are tried in that order, each only when its SearchIn flag is set, and
        /// the first field with a positive rank wins because continue moves on to the next slide.
        /// For example, with Title and Content set, a slide whose title and content both match is
        /// reported once, with the title's rank.
        /// </summary>
        private void SearchFileBySearchOptions(IParser<BaseData> parser, FoundSearchResult foundResult, FileInfo file, RepositoryItem repository, bool searchByMetaTag, Guid guid)
        {
            // Nothing assigns rank in GUID mode, so meta-tag hits are reported with rank 0.
            int rank = 0;
            GravityCommonTags.NoteContent notesAndTags;

            foreach (SlideData slide in parser.MetaData)
            {
                if (asyncContext.IsCancelling)
                {
                    break;
                }

                if (searchByMetaTag)
                {
                    // Guid.ToString() gives the lowercase hyphenated form, and Equals compares
                    // exactly, so LinkMetaTag only matches when it is stored in that form.
                    if (guid.ToString().Equals(slide.LinkMetaTag))
                    {
                        LoggerX.LogDebugX(logger, "SmartSearch - Found slide with meta tag: " + slide.Id);
                        foundResult.Results.Add(new FoundItem(file.FullName, repository, rank, slide.Id));
                    }
                }
                else
                {
                    if ((searchQuery.SearchConfig.SearchIn & Configurations.Search.Enums.SearchIn.Title) == Configurations.Search.Enums.SearchIn.Title)
                    {
                        rank = SearchText(slide.Title, terms);
                        if (rank > 0)
                        {
                            LoggerX.LogDebugX(logger, "SmartSearch - Found slide: " + slide.Id);
                            foundResult.Results.Add(new FoundItem(file.FullName, repository, rank, slide.Id));
                            continue;
                        }
                    }

                    // Notes and tags both live in RawDescription, so when it is blank both checks
                    // are skipped and the search goes straight to content.
                    if (!string.IsNullOrWhiteSpace(slide.RawDescription))
                    {
                        // The "; " separator splits the description into its note part and its tag
                        // part.
                        notesAndTags = GravityCommonExtension.StringExtensions.SplitNotesTags(slide.RawDescription, "; ");

                        if ((searchQuery.SearchConfig.SearchIn & Configurations.Search.Enums.SearchIn.Note) == Configurations.Search.Enums.SearchIn.Note)
                        {
                            rank = SearchText(notesAndTags.Description, terms);
                            if (rank > 0)
                            {
                                LoggerX.LogDebugX(logger, "SmartSearch - Found slide: " + slide.Id);
                                foundResult.Results.Add(new FoundItem(file.FullName, repository, rank, slide.Id));
                                continue;
                            }
                        }

                        if ((searchQuery.SearchConfig.SearchIn & Configurations.Search.Enums.SearchIn.Tag) == Configurations.Search.Enums.SearchIn.Tag)
                        {
                            rank = SearchText(notesAndTags.Tag, terms);
                            if (rank > 0)
                            {
                                LoggerX.LogDebugX(logger, "SmartSearch - Found slide: " + slide.Id);
                                foundResult.Results.Add(new FoundItem(file.FullName, repository, rank, slide.Id));
                                continue;
                            }
                        }
                    }

                    if ((searchQuery.SearchConfig.SearchIn & Configurations.Search.Enums.SearchIn.Content) == Configurations.Search.Enums.SearchIn.Content)
                    {
                        rank = SearchText(slide.Content, terms);
                        if (rank > 0)
                        {
                            LoggerX.LogDebugX(logger, "SmartSearch - Found slide: " + slide.Id);
                            foundResult.Results.Add(new FoundItem(file.FullName, repository, rank, slide.Id));
                            continue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Matches only the tag part of each slide's description against the base class's Tags and
        /// skips slides with a blank description. The FoundSearchResult passed in is filled and
        /// then returned, so the caller can ignore the return value.
        /// </summary>
        private FoundSearchResult SearchFileByMetaTagOnly(IParser<BaseData> parser, FoundSearchResult foundResult, FileInfo file, RepositoryItem repository)
        {
            foreach (SlideData slide in parser.MetaData)
            {
                if (asyncContext.IsCancelling)
                {
                    break;
                }

                if (string.IsNullOrWhiteSpace(slide.RawDescription))
                {
                    continue;
                }

                GravityCommonTags.NoteContent notesAndTags = GravityCommonExtension.StringExtensions.SplitNotesTags(slide.RawDescription, "; ");

                int rank = SearchMatchInText(notesAndTags.Tag, this.Tags);
                if (rank > 0)
                {
                    LoggerX.LogDebugX(logger, "SmartSearch - Found slide: " + slide.Id);
                    foundResult.Results.Add(new FoundItem(file.FullName, repository, rank, slide.Id));
                    continue;
                }
            }

            return foundResult;
        }
    }
}
