/*
 * Checks the loader's two entry points against real sources: a parsed presentation whose slide
 * previews already sit in the cache, and an image library registered for the test. Each run gets
 * an all-in-one page whose completion callback sets loaded. The tests wait on that flag and then
 * inspect the ItemControl children of panel. The image test cleans up the registry key, the
 * settings and the cache in its finally block, whatever the assertions do.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.ObjectShopper.Business;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Workers;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.Common;
using BRINENOR.EngineComponents.ObjectShopper.Forms;
using BRINENOR.EngineComponents.ObjectShopper.Managers;
using BRINENOR.EngineComponents.OpenXML.Factory;
using Microsoft.Win32;
using Tests.OpenXML;
using Tests.Skyfish;
using Xunit;
using SlideSizeValues = DocumentFormat.OpenXml.Presentation.SlideSizeValues;

namespace Tests.ObjectShopper
{
    /// <summary>
    /// The slide and image panes' loads: the loader hands the repository to the worker its source
    /// calls for, and adds an item with its picture for each slide or image.
    /// </summary>
    [Collection("Configurations")]
    public class WorkerTests : PaneTests
    {
        public WorkerTests() : base(OfficeApplication.PowerPoint)
        {
        }

        /// <summary>
        /// Read afresh on each access, so it sees the controls the load has added by then.
        /// </summary>
        ItemControl[] Items => panel.Controls.OfType<ItemControl>().ToArray();

        /// <summary>
        /// Set only by the completion callback from Loaded. It starts false in each test instance.
        /// </summary>
        bool loaded;

        /// <summary>One page for all, which tells when the worker's run has completed.</summary>
        MultipageArgs Loaded()
        {
            var multipage = MultipageArgs.InitAllInOnePage();
            // The callback is attached before the page is handed to the loader, so the completion
            // of the run is always seen.
            multipage.OnLoadCompleted += () => loaded = true;
            return multipage;
        }

        [Fact]
        public void A_presentation_s_slides_show_the_previews_a_former_run_left_and_start_no_generator()
        {
            string deck = Path.Combine(folder, "deck.pptx");
            // Two slides, each with a title, a body and empty notes.
            TestDocuments.Presentation(deck, SlideSizeValues.Screen4x3, new[] { "Goals", "Growth", "" }, new[] { "Team", "People", "" });
            var parser = ParserFactory.CreateInstance(deck, deck.GetIdentifier());
            parser.Parse();
            foreach (SlideData slide in parser.MetaData)
            {
                // Each preview path is built from the slide's own resolution and the cache mapping
                // for the deck, and a blank bitmap is saved there.
                var resolution = slide.AspectRatio.GetResolution(slide.Quality, slide.Orientation, new Size(slide.Width, slide.Height));
                string preview = MappingManager.AddCacheItem(Settings.Instance.CurrentCache, deck, resolution.FileFormat, slide.Id.ToString()).MapPath;
                using (var bitmap = new Bitmap(160, 120)) bitmap.Save(preview);
                // Dated a minute ahead, so each preview is newer than the deck written just above.
                File.SetLastWriteTime(preview, DateTime.Now.AddMinutes(1));
            }
            var generator = new GeneratorManager(form, null, ShopperType.Slide);
            var loader = new LoaderManager(ShopperType.Slide, panel, null, generator);

            // The repository's path is the test folder that holds the deck.
            loader.StartLoading(parser, null, new RepositoryItem { Path = folder }, Loaded());

            Assert.True(Pump(() => loaded), "load completed");
            Assert.True(Items.All(item => item.HasImage), "slides with their previews");
            Assert.Equal(new[] { 1, 2 }, Items.Select(item => item.Index));
            // With every preview already in place, the generator is expected never to have been
            // started.
            Assert.False(generator.IsRunning);
        }

        [Fact]
        public void An_image_library_folder_s_pictures_are_listed_with_their_downloaded_thumbnails()
        {
            using (var library = new ImageLibrary(@"Birds/Owls/snowy.jpg|owl", @"Birds/Owls/barn.jpg", @"Boats/red.jpg"))
            {
                // The registry key the library was written under. The finally block deletes it.
                var key = library.Register();
                try
                {
                    // The sync turns the registration into a repository entry, which is found here
                    // among the API repositories by its name, Library.
                    RepositoryManager.SyncRepositories(ShopperType.Image);
                    var repository = Settings.Instance.ImageRepositoriesDictionary.Keys.Single(r => r.IsApi && r.ItemApi.RepositoryName == "Library");
                    // The only child of the first child folder. The titles expected below show it
                    // is the folder that holds the two owl pictures.
                    var owls = Settings.Instance.ImageRepositoriesDictionary[repository].Children[0].Children.Single();
                    var loader = new LoaderManager(ShopperType.Image, panel, null, new GeneratorManager(form, null, ShopperType.Image));

                    loader.StartImageLoading(owls.FolderId.ToString(), null, repository, Loaded());

                    Assert.True(Pump(() => loaded), "load completed");
                    Assert.True(Items.All(item => item.HasImage), "pictures with thumbnails");
                    // Sorted before the comparison, so the assert does not depend on the order the
                    // items load in.
                    Assert.Equal(new[] { "barn", "snowy" }, Items.Select(item => item.Title).OrderBy(title => title));
                }
                finally
                {
                    Registry.CurrentUser.DeleteSubKeyTree(key);
                    Settings.Instance.PredefinedImageRepositories.Clear();
                    Settings.Instance.ImageRepositoriesDictionary.Clear();
                    // The downloads are named by the library's ids, which another library reuses.
                    ShopperType.Image.DeleteCache();
                }
            }
        }
    }
}
