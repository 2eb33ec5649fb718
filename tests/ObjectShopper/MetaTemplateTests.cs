/*
 * Tests filling meta templates from the slide repositories, custom data on presentations, and
 * saving and editing a deck as a .potx meta template. Each test gets a fresh PowerPoint
 * application and a configuration loaded through LoadConfig. Dispose closes every open
 * presentation, deletes the repository folder if a test created it and resyncs so Settings drops
 * it, then reloads the configuration with no file value in the registry. Fill runs
 * MetaTemplateManager with the inline context and waits up to 30 seconds for Completed.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Application.Serialization;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Business;
using BRINENOR.EngineComponents.ObjectShopper.Engine.MetaTags;
using BRINENOR.EngineComponents.ObjectShopper.Engine.MetaTemplate;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions;
using BRINENOR.EngineComponents.ObjectShopper.Managers;
using Microsoft.Office.Core;
using Microsoft.Win32;
using Tests.Updater;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using static Tests.ControlTree;

namespace Tests.ObjectShopper
{
    /// <summary>
    /// Meta templates: presentations whose placeholder slides carry the meta tag of a slide in an
    /// admin meta presentation of the repositories.
    /// </summary>
    [Collection("Configurations")]
    public class MetaTemplateTests : IDisposable
    {
        /// <summary>
        /// LoadConfig sets a Config value under this key so Config.LoadConfig reads the test's
        /// file, then removes the value again.
        /// </summary>
        const string SlideKey = @"Software\ValroTor\SDPE";
        readonly string repository;
        readonly PowerPoint.Application application = new PowerPoint.Application();

        public MetaTemplateTests()
        {
            _ = UpdaterSandbox.Root;
            Settings.Instance.OfficeApplication = OfficeApplication.PowerPoint;
            Language.LoadLanguage();
            LoadConfig(new ShopperConfig { DirectoryExistsTimeoutSeconds = 60 });
            // The repository is a Library folder under local application data. Only the fill test
            // creates it, and Dispose deletes it.
            repository = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ValroTor", "SDPE", "Library");
        }

        public void Dispose()
        {
            foreach (var presentation in application.Presentations.Cast<PowerPoint.Presentation>().ToList()) presentation.Close();
            if (Directory.Exists(repository))
            {
                Directory.Delete(repository, true);
                // The sync runs on a thread pool thread and Dispose blocks until it ends.
                Task.Run(() => ShopperType.Slide.SyncRepositories()).Wait();
            }
            Config.LoadConfig();
        }

        /// <summary>Loads the pane's configuration from a file, as the add-in finds it.</summary>
        static void LoadConfig(ShopperConfig config)
        {
            string path = Path.Combine(UpdaterSandbox.NewFolder("config"), "Config.xml");
            ObjectXMLSerializer<ShopperConfig>.Save(config, path);
            using (var key = Registry.CurrentUser.CreateSubKey(SlideKey)) key.SetValue("Config", path);
            // The registry value is deleted in finally, so a failed load does not leave it behind
            // for the next load.
            try { Config.LoadConfig(); }
            finally { using (var key = Registry.CurrentUser.OpenSubKey(SlideKey, true)) key?.DeleteValue("Config", false); }
        }

        /// <summary>
        /// Adds one blank slide per entry and tags a slide only when its entry is not null. For
        /// example, Deck(null, market, "Outlook", null) gives four slides, with slide 2 tagged with
        /// the library slide's real tag and slide 3 with a tag that no library slide carries.
        /// </summary>
        PowerPoint.Presentation Deck(params string[] metaTags)
        {
            var presentation = application.Presentations.Add(MsoTriState.msoFalse);
            for (int i = 0; i < metaTags.Length; i++)
            {
                var slide = presentation.Slides.Add(i + 1, PowerPoint.PpSlideLayout.ppLayoutBlank);
                if (metaTags[i] != null) slide.Tags.Add("MetaTag", metaTags[i]);
            }
            return presentation;
        }

        static MetaEventArgs Fill(PowerPoint.Presentation template)
        {
            var manager = new MetaTemplateManager();
            MetaEventArgs completed = null;
            using (var done = new ManualResetEventSlim())
            {
                manager.Completed += (s, e) => { completed = e; done.Set(); };
                // what the search posts runs in order, as on PowerPoint's window thread
                var previous = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(new MetaTagConverterTests.InlineContext());
                try { manager.FillMetaTemplate(template); }
                finally { SynchronizationContext.SetSynchronizationContext(previous); }
                Assert.True(done.Wait(30000));
            }
            Assert.False(manager.IsRunning);
            return completed;
        }

        [Fact]
        public void A_fill_inserts_the_slides_found_in_the_repositories_and_reports_or_deletes_the_placeholders_it_cannot_fill()
        {
            Directory.CreateDirectory(repository);
            var library = Deck(null, null);
            library.Slides[1].Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 300, 40).TextFrame.TextRange.Text = "Market share";
            library.Tags.Add("AdminMetaPresentation", "AdminMetaPresentation");
            // Processing gives the library's first slide its own MetaTag. Saving the file into the
            // repository makes that slide findable by the tag.
            MetaPresentationTagManager.Instance.ProcessPresentation(library);
            string market = library.Slides[1].Tags["MetaTag"];
            library.SaveAs(Path.Combine(repository, "library.pptx"));
            library.Close();
            // Clearing the predefined repositories makes the fill find them again, including the
            // new Library folder.
            Settings.Instance.PredefinedRepositories.Clear();

            var template = Deck(null, market, "Outlook", null);
            var ids = template.Slides.Cast<PowerPoint.Slide>().Select(s => s.SlideID).ToArray();
            // Slide 3 ("Outlook") cannot be filled and is reported in BlankSlides. Slide 2 gets
            // the library slide's text and the slide count stays 4, so the found slide takes the
            // placeholder's place.
            Assert.Equal(new[] { 3 }, Fill(template).BlankSlides.ToArray());
            Assert.Equal(4, template.Slides.Count);
            Assert.Equal("Market share", template.Slides[2].Shapes[1].TextFrame.TextRange.Text);
            // Only the template is left open, so the library opened for the search is closed
            // again.
            Assert.Equal(1, application.Presentations.Count);
            var cache = Settings.Instance.CacheRepositories.Has(Settings.Instance.PredefinedRepositories.Single(r => r.Path == repository));
            // The repository's cache folder gets an xml file named by the library file path's
            // identifier.
            Assert.True(File.Exists(Path.Combine(cache.CachePath, Path.Combine(repository, "library.pptx").GetIdentifier() + ".xml")));

            LoadConfig(new ShopperConfig { DirectoryExistsTimeoutSeconds = 60, AutoDeleteBlankSlides = true });
            // With AutoDeleteBlankSlides, BlankSlides comes back null and the unfillable slide is
            // deleted. The untagged first and last slides keep their original ids at positions 1
            // and 3.
            Assert.Null(Fill(template).BlankSlides);
            Assert.Equal(new[] { ids[0], ids[3] }, new[] { template.Slides[1].SlideID, template.Slides[3].SlideID });
            Assert.Equal(3, template.Slides.Count);
        }

        [Fact]
        public void Custom_data_holds_the_links_to_source_slides_by_name()
        {
            var deck = Deck(null, null);
            deck.SetCustomData("Quality", "1");
            // "1" reads as OutputScreen and "3" as OutputPrint. After the value is deleted,
            // GetQuality still gives OutputPrint.
            Assert.Equal(Quality.OutputScreen, deck.GetQuality());
            deck.SetCustomData("Quality", "3");
            Assert.Equal("3", deck.GetCustomData("Quality"));
            // Deleting returns the removed value, and null once nothing is stored.
            Assert.Equal("3", deck.DeleteCustomData("Quality"));
            Assert.Null(deck.DeleteCustomData("Quality"));
            Assert.Equal(Quality.OutputPrint, deck.GetQuality());

            var slide = deck.Slides[2];
            // A null code stores nothing and returns an empty key.
            Assert.Equal("", deck.AddSourceProperty("a.pptx", 256, slide.SlideID, null));
            string kept = deck.AddSourceProperty("a.pptx", 256, slide.SlideID, "1f");
            string unused = deck.AddSourceProperty("b.pptx", 257, slide.SlideID, "2e");
            slide.Tags.Add("GuidProperty", kept);
            deck.CheckAndSetCreationEngine();
            Assert.True(deck.IsCreatedByEngine());
            // Given the keys still in use, RemoveUnusedProperties removes and returns the rest,
            // here only unused.
            Assert.Equal(new[] { unused }, deck.RemoveUnusedProperties(new System.Collections.Generic.List<string> { kept }).Keys);
            // Stored as file|index|slide id|code: the second slide's id is 257, taken from
            // slide.SlideID.
            Assert.Equal("a.pptx|256|257|1f", deck.GetCustomData(kept));

            deck.DeleteSourceProperty(slide);
            Assert.Null(deck.GetCustomData(kept));
            // Deleting the source property removes its data and empties the slide's link tag.
            // After the next check, the deck no longer counts as created by the engine.
            Assert.Equal("", slide.Tags["GuidProperty"]);
            deck.CheckAndSetCreationEngine();
            Assert.False(deck.IsCreatedByEngine());
        }

        [Fact]
        public void A_deck_is_saved_as_a_meta_template_potx_in_the_last_folder_and_only_meta_templates_are_edited()
        {
            string folder = UpdaterSandbox.NewFolder("templates");
            var deck = Deck(null, "Market");
            deck.SaveAs(Path.Combine(folder, "Quarter.pptx"));
            // Opening the path of a presentation that is already open returns that same object
            // instead of a second copy.
            Assert.Same(deck, application.OpenPresentationWithTimeout(deck.FullName));
            // A plain deck is not a meta template, so editing it returns false.
            Assert.False(deck.EditExistingMetaTemplate());

            string[] offered = null;
            var previous = UserSettings.Instance.MetaTemplateLocation;
            UserSettings.Instance.MetaTemplateLocation = folder;
            try
            {
                using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
                {
                    // Each tick looks for the Save As dialog. Once found, it records the combo box
                    // texts and clicks Save. The offered check makes sure this happens only once.
                    timer.Tick += (s, e) =>
                    {
                        var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Save As");
                        if (dialog == null || offered != null) return;
                        offered = Descendants(dialog).OfType<ComboBox>().Select(c => c.Text).ToArray();
                        Descendants(dialog).OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                    };
                    timer.Start();
                    Assert.True(deck.SaveAsMetaTemplate());
                }
                // The template was saved into the last-used folder, and that setting stays on the
                // folder.
                Assert.Equal(folder, UserSettings.Instance.MetaTemplateLocation);
            }
            finally
            {
                UserSettings.Instance.MetaTemplateLocation = previous;
            }
            // The dialog offered the .potx filter, the deck's name with a .potx extension and the
            // last folder.
            Assert.Equal(new[] { "PowerPoint Template (*.potx)", "Quarter.potx", Path.GetFileName(folder) }, offered);
            // Saving as a template leaves no extra presentation open.
            Assert.Equal(1, application.Presentations.Count);

            var template = application.Presentations.Open(Path.Combine(folder, "Quarter.potx"));
            Assert.Equal("MetaTemplate", template.Tags["MetaTemplate"]);
            var placeholder = template.Slides[2];
            Assert.Equal("Market", placeholder.Tags["MetaTag"]);
            // Removing the SlideEmpty tag and adding a shape makes the placeholder look edited.
            // EditExistingMetaTemplate then returns true and empties the slide while keeping its
            // MetaTag.
            placeholder.Tags.Delete("SlideEmpty");
            placeholder.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 300, 40);
            Assert.True(template.EditExistingMetaTemplate());
            Assert.Equal(0, template.Slides[2].Shapes.Count);
            Assert.Equal("Market", template.Slides[2].Tags["MetaTag"]);
        }
    }
}
