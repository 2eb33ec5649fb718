/*
 * Runs an image search against the local image library that ImageLibrary starts, and checks that
 * the matching image is reported with its repository and keywords. The repository's API settings
 * carry that library's URL and credentials, and its Wrapper is the client returned by Connect.
 * SearchFactory builds the search, SearchAsync starts it, and the hits are collected through the
 * ResultFound and Completed events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BRINENOR.EngineComponents.Configurations.Application.Business;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Search.Enums;
using BRINENOR.EngineComponents.Configurations.Search.Models;
using BRINENOR.EngineComponents.SearchEngine.Core;
using BRINENOR.EngineComponents.SearchEngine.Core.Queries;
using BRINENOR.EngineComponents.SearchEngine.Core.Results;
using Tests.Skyfish;
using Xunit;

namespace Tests.SearchEngine
{
    public class ImageApiSearchTests
    {
        [Fact]
        public void Image_search_asks_the_image_library_and_reports_each_hit()
        {
            // Three images: red.jpg without keywords, old.jpg with the keywords "red car" and
            // "vintage", and cat.jpg with the keyword "red".
            using (var library = new ImageLibrary(@"Cars/red.jpg", @"Cars/old.jpg|red car|vintage", @"Animals/cat.jpg|red"))
            {
                var repository = new RepositoryItem
                {
                    Name = "Library",
                    ItemApi = new RepositoryItemApi
                    {
                        Type = "skyfish", RepositoryName = "Library", Url = library.Url, Username = "user", Pass = "pass",
                        ApiKey = ImageLibrary.Key, ApiSecret = ImageLibrary.Secret, ImageThumbnailSize = "320px",
                        Wrapper = library.Connect()
                    }
                };
                var config = new SearchConfig { Match = Match.Any, Rank = Rank.Weighted, SearchIn = SearchIn.FileName };
                config.SearchLocations.Add(repository);
                var query = new TextSearchQuery { ShopperType = ShopperType.Image, SearchConfig = config };
                var search = SearchFactory.CreateInstance(query);
                // Input is set after CreateInstance and before SearchAsync starts the search.
                query.Input = "red car";

                var found = new List<FoundItem>();
                var completed = new ManualResetEventSlim();
                // ResultFound may be raised from worker threads, so additions to the list are
                // locked.
                search.ResultFound += (sender, result) => { lock (found) found.AddRange(((FoundSearchResult)result).Results); };
                search.Completed += (sender, e) => completed.Set();
                search.SearchAsync(this);
                Assert.True(completed.Wait(TimeSpan.FromSeconds(30)));
                // Gives late ResultFound handlers time to finish before found is read.
                Thread.Sleep(200);

                // Expects exactly one hit: old.jpg, the image carrying the keyword "red car".
                var hit = Assert.Single(found);
                Assert.Same(repository, hit.Repository);
                Assert.Equal("old.jpg", hit.Item.FileName);
                Assert.Contains("vintage", hit.Item.FileKeywords);
            }
        }
    }
}
