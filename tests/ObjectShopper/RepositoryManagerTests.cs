using System;
using System.IO;
using System.Linq;
using BRINENOR.EngineComponents.CommonLibrary.Enums;
using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Business;
using BRINENOR.EngineComponents.ObjectShopper.Managers;
using BRINENOR.EngineComponents.Configurations.Application.Serialization;
using DocumentFormat.OpenXml.Presentation;
using Microsoft.Win32;
using Tests.OpenXML;
using Xunit;

namespace Tests.ObjectShopper
{
    /// <summary>
    /// The repositories are found the way the add-in finds them: the sub-folders of the pane's
    /// folder in the user's local application data (the test run's sandbox) that hold presentations.
    /// </summary>
    [Collection("Configurations")]
    public class RepositoryManagerTests : IDisposable
    {
        const string SlideKey = @"Software\ValroTor\SDPE";
        readonly string folder;

        public RepositoryManagerTests()
        {
            _ = Tests.Updater.UpdaterSandbox.Root;
            folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ValroTor", "SDPE");
            Settings.Instance.OfficeApplication = OfficeApplication.PowerPoint;
            // The repository folders are checked on pool threads with a time limit from the
            // pane's configuration; a loaded test machine gets more than the default 2 s.
            string config = Path.Combine(Tests.Updater.UpdaterSandbox.NewFolder("config"), "Config.xml");
            ObjectXMLSerializer<ShopperConfig>.Save(new ShopperConfig { DirectoryExistsTimeoutSeconds = 60 }, config);
            using (var key = Registry.CurrentUser.CreateSubKey(SlideKey)) key.SetValue("Config", config);
            try { Config.LoadConfig(); }
            finally { using (var key = Registry.CurrentUser.OpenSubKey(SlideKey, true)) key?.DeleteValue("Config", false); }
            Directory.CreateDirectory(Path.Combine(folder, "Decks", "2024"));
            Directory.CreateDirectory(Path.Combine(folder, "Pictures"));
            Directory.CreateDirectory(Path.Combine(folder, "Empty"));
            TestDocuments.Presentation(Path.Combine(folder, "Decks", "sales.pptx"), SlideSizeValues.Screen4x3, new[] { "Sales", "Figures", "" });
            TestDocuments.Presentation(Path.Combine(folder, "Decks", "2024", "plan.pptx"), SlideSizeValues.Screen4x3, new[] { "Plan", "Goals", "" });
            TestDocuments.Document(Path.Combine(folder, "Decks", "memo.docx"), "Memo", "Not a slide");
            File.WriteAllBytes(Path.Combine(folder, "Pictures", "photo.jpg"), new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void Sync_lists_the_folders_holding_presentations_and_saves_their_cache_map()
        {
            // Run as the add-in runs it, outside xunit's task scheduler: the folder checks start
            // tasks of the current scheduler.
            System.Threading.Tasks.Task.Run(() => ShopperType.Slide.SyncRepositories()).Wait();

            var decks = Settings.Instance.PredefinedRepositories.Where(r => r.Path.Replace('\\', '/').StartsWith(folder)).ToList();
            Assert.Equal(new[] { "Decks" }, decks.Select(r => r.Name));
            Assert.Equal(Repository.PredefinedLocalUser, decks[0].Repository);

            var cache = Settings.Instance.CacheRepositories.Has(decks[0]);
            Assert.True(Directory.Exists(cache.CachePath));
            var tree = File.ReadAllText(cache.XmlFile.FilePath);
            Assert.Contains("sales", tree);
            Assert.Contains("plan", tree);
            Assert.DoesNotContain("memo", tree);

            var saved = MappingManager.Deserialize(ShopperType.Slide.MappingXml()).Has(decks[0]);
            Assert.Equal(cache.CachePath, saved.CachePath);
            Assert.Equal(cache.XmlFile.FilePath, saved.XmlFile.FilePath);
        }
    }
}
