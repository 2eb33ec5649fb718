/*
 * Runs file searches over a temporary repository folder built in the constructor and checks what
 * each search reports. Search builds a TextSearchQuery with Match.Any and weighted ranking over
 * that one custom repository, then starts it asynchronously. It collects every ResultFound batch
 * under a lock and waits up to 30 seconds for a Completed that is not a cancellation. The slide
 * tests register a cache in the shared Settings.Instance, so the class joins the "Configurations"
 * collection, whose tests xUnit runs one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BRINENOR.EngineComponents.CommonLibrary.Enums;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Search.Enums;
using BRINENOR.EngineComponents.Configurations.Search.Models;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions;
using BRINENOR.EngineComponents.SearchEngine.Core;
using BRINENOR.EngineComponents.SearchEngine.Core.Queries;
using BRINENOR.EngineComponents.SearchEngine.Core.Results;
using DocumentFormat.OpenXml.Presentation;
using Microsoft.Office.Core;
using Tests.OpenXML;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Tests.SearchEngine
{
    [Collection("Configurations")]
    public class SearchEngineTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets a fresh folder, which
        /// Dispose deletes with all its files.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "search-" + Guid.NewGuid().ToString("N"));
        readonly RepositoryItem repository;

        public SearchEngineTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, "repository", "sub"));
            // Repository.Custom matches the Cache entries that the slide tests add for the same
            // path.
            repository = new RepositoryItem { Name = "Decks", Path = Path.Combine(folder, "repository"), Repository = Repository.Custom };
            // sales.pptx has three slides of three strings each, and only the second slide's last
            // string carries the tag #[sales].
            TestDocuments.Presentation(Path.Combine(folder, "repository", "sales.pptx"), SlideSizeValues.Screen4x3,
                new[] { "Annual sales report", "Figures", "" },
                new[] { "Team", "People", "Hiring plan #[sales]" },
                new[] { "Travel", "Budget", "" });
            // A one-slide deck in a subfolder, so the search must also look inside sub.
            TestDocuments.Presentation(Path.Combine(folder, "repository", "sub", "other.pptx"), SlideSizeValues.Screen4x3,
                new[] { "Roadmap", "Sales targets by region", "" });
            // The document under sub has "sales" only in its file name, while memo.docx has it in
            // its text.
            TestDocuments.Document(Path.Combine(folder, "repository", "sub", "sales plan.docx"), "Plan #[budget]", "Nothing here");
            TestDocuments.Document(Path.Combine(folder, "repository", "memo.docx"), "Memo #[sales]", "Sales were strong.");
        }

        public void Dispose() { Directory.Delete(folder, true); }

        List<FoundItem> Search(ShopperType shopperType, string input, SearchIn searchIn, bool metaTag = false)
        {
            var config = new SearchConfig { Match = Match.Any, Rank = Rank.Weighted, SearchIn = searchIn, IsSearchMetaTag = metaTag };
            config.SearchLocations.Add(repository);
            var query = new TextSearchQuery { ShopperType = shopperType, SearchConfig = config };
            var search = SearchFactory.CreateInstance(query);
            query.Input = input;

            var found = new List<FoundItem>();
            var completed = new ManualResetEventSlim();
            search.ResultFound += (sender, result) => { lock (found) found.AddRange(((FoundSearchResult)result).Results); };
            // Completion must not be a cancellation.
            search.Completed += (sender, e) => { Assert.False(e.Cancelled); completed.Set(); };
            search.SearchAsync(this);
            Assert.True(completed.Wait(TimeSpan.FromSeconds(30)));
            // Gives late ResultFound handlers time to finish before found is returned.
            Thread.Sleep(200);
            return found;
        }

        [Fact]
        public void Slide_search_reports_the_matching_slides_of_each_presentation_and_completes()
        {
            Settings.Instance.CacheRepositories.Add(new Cache
            {
                Repository = Repository.Custom, Identifier = repository.Path.GetIdentifier(), CachePath = Path.Combine(folder, "cache")
            });

            // Title, content and tag fields are all searched, and Match.Any lets a single matching
            // word count.
            var found = Search(ShopperType.Slide, "sales report", SearchIn.Title | SearchIn.Content | SearchIn.Tag);

            var hits = found.Select(f => Path.GetFileName(f.FileName) + ":" + f.Id + ":" + f.Rank).OrderBy(h => h).ToList();
            // Each hit reads file:slide ID:rank. In sales.pptx, 256 is the first slide and 257 the
            // second, whose tag #[sales] matches; the Travel slide is absent.
            Assert.Equal(new[] { "other.pptx:256:2", "sales.pptx:256:1", "sales.pptx:257:2" }, hits);
            // The search wrote the deck's cache file, named by the path's identifier plus .xml,
            // into the registered cache folder.
            Assert.True(File.Exists(Path.Combine(folder, "cache", Path.Combine(folder, "repository", "sales.pptx").GetIdentifier() + ".xml")));
        }

        [Fact]
        public void Slide_tag_search_finds_a_tag_written_to_the_slide_s_notes()
        {
            Settings.Instance.CacheRepositories.Add(new Cache
            {
                Repository = Repository.Custom, Identifier = repository.Path.GetIdentifier(), CachePath = Path.Combine(folder, "cache")
            });
            // msoFalse adds the presentation without a window.
            var presentation = new PowerPoint.Application().Presentations.Add(MsoTriState.msoFalse);
            presentation.Slides.Add(1, PowerPoint.PpSlideLayout.ppLayoutText).AddTagsToSlide("#[forecast]");
            // Saved into the repository folder, so the search finds it beside the decks built with
            // OpenXML.
            presentation.SaveAs(Path.Combine(folder, "repository", "tagged.pptx"));

            // The query is the tag itself in its #[...] form, with tag search switched on.
            var found = Search(ShopperType.Slide, "#[forecast]", SearchIn.Metatag, true);

            // Single confirms that no other file matches this tag.
            Assert.Equal("tagged.pptx", Path.GetFileName(Assert.Single(found).FileName));
        }

        [Fact]
        public void Document_search_looks_in_names_then_text()
        {
            var found = Search(ShopperType.Document, "sales", SearchIn.FileName | SearchIn.Content);

            // FileName | Content finds memo.docx by its text and sales plan.docx by its name.
            Assert.Equal(new[] { "memo.docx", "sales plan.docx" }, found.Select(f => Path.GetFileName(f.FileName)).OrderBy(n => n));
            // With Content alone the name no longer counts, so sales plan.docx drops out.
            Assert.DoesNotContain(Search(ShopperType.Document, "sales", SearchIn.Content), f => f.FileName.EndsWith("plan.docx"));
        }

        [Fact]
        public void Document_tag_search_finds_the_documents_whose_properties_carry_the_tag()
        {
            var found = Search(ShopperType.Document, "#[budget]", SearchIn.Metatag, true);

            // Only sales plan.docx is reported for #[budget].
            Assert.Equal("sales plan.docx", Path.GetFileName(Assert.Single(found).FileName));
        }
    }
}
