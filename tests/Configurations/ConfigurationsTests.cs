/*
 * Tests the layered configuration, language, favourites, priority lookup and ribbon-settings code.
 * Files are registered through current-user registry values, as the add-in finds them. The
 * constructor fixes the host application to PowerPoint. Register creates a file path in a fresh
 * folder and points a registry value at it. Dispose deletes those values and the folder, leaving
 * the keys in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BRINENOR.EngineComponents.Configurations.Application.Business;
using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Application.Favorites;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Application.Ribbon;
using BRINENOR.EngineComponents.Configurations.Application.Serialization;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using Microsoft.Win32;
using Xunit;

namespace Tests.Configurations
{
    /// <summary>
    /// The layered files are found the way the add-in finds them first: through the current
    /// user's registry values (the common layer's value sits at the key's root).
    /// </summary>
    [Collection("Configurations")]
    public class ConfigurationsTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "configurations-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Each (subkey, value name) pair that Register writes, so Dispose can remove exactly those
        /// values.
        /// </summary>
        readonly List<Tuple<string, string>> values = new List<Tuple<string, string>>();

        public ConfigurationsTests()
        {
            Directory.CreateDirectory(folder);
            // The host application decides which layer and ribbon entries apply; the ribbon test
            // expects PowerPoint.
            Settings.Instance.OfficeApplication = OfficeApplication.PowerPoint;
        }

        public void Dispose()
        {
            foreach (var value in values)
            {
                using (var key = Registry.CurrentUser.OpenSubKey(value.Item1, true)) key?.DeleteValue(value.Item2, false);
            }
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// An empty subKey writes the value at HKCU's root, where the common layer is looked up.
        /// The file itself is not created here, only its path and folder.
        /// </summary>
        string Register(string subKey, string name, string fileName)
        {
            string path = Path.Combine(folder, Guid.NewGuid().ToString("N"), fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var key = subKey == "" ? Registry.CurrentUser : Registry.CurrentUser.CreateSubKey(subKey)) key.SetValue(name, path);
            values.Add(Tuple.Create(subKey, name));
            return path;
        }

        [Fact]
        public void Config_layers_the_pane_file_over_the_common_file_over_the_defaults_and_reads_the_encrypted_file()
        {
            // The common layer, registered at the root, sets search tabs to 6 and tab text to 9
            // characters.
            ObjectXMLSerializer<ShopperConfig>.Save(new ShopperConfig { MaxSearchTabs = 6, TabTextMaxChars = 9 }, Register("", "Config", "Config.xml"));
            // The shared layer sets only MaxPreviewItems, to 77.
            ObjectXMLSerializer<ShopperConfig>.Save(new ShopperConfig { MaxPreviewItems = 77 }, Register(@"Software\ValroTor\SDIS\Shared", "Config", "Config.xml"));
            string plain = Path.Combine(folder, "slide.xml");
            ObjectXMLSerializer<ShopperConfig>.Save(new ShopperConfig { MaxSearchTabs = 3 }, plain);
            // The pane layer is read from an encrypted Config.sd, so the plain file is encrypted
            // into the registered path.
            Assert.True(new EncryptionEngine().EncryptFile(plain, Register(@"Software\ValroTor\SDPE", "Config.sd", "Config.sd")));

            Config.LoadConfig();

            // Slide search tabs come from the pane layer (3), tab text from the common layer (9),
            // and the files limit, set in no layer, is the default 50.
            Assert.Equal(3, ShopperType.Slide.MaxSearchTabs());
            Assert.Equal(9, ShopperType.Slide.TabTextMaxChars());
            Assert.Equal(50, ShopperType.Slide.MaxFilesLimit());
            // Image has no pane layer, so it takes 6 from the common layer. The shared
            // MaxPreviewItems of 77 is what both Image and Specific report as their files limit.
            Assert.Equal(6, ShopperType.Image.MaxSearchTabs());
            Assert.Equal(77, ShopperType.Image.MaxFilesLimit());
            Assert.Equal(77, ShopperType.Specific.MaxFilesLimit());
        }

        [Fact]
        public void Language_takes_the_pane_text_over_the_common_text_over_the_built_in_text()
        {
            ObjectXMLSerializer<List<LanguageText>>.Save(new List<LanguageText>
            {
                new LanguageText { Key = "CMSettings_Linked", Value = "common linked" },
                new LanguageText { Key = "SSTitle", Value = "common title" }
            }, Register("", "Language", "Language.xml"));
            ObjectXMLSerializer<List<LanguageText>>.Save(new List<LanguageText> { new LanguageText { Key = "SSTitle", Value = "Slides here" } },
                Register(@"Software\ValroTor\SDPE", "Language", "Language.xml"));
            string builtIn = Path.Combine(folder, "builtin.xml");

            // LoadLanguage layers the registered files. CreateLanguageFile writes the built-in
            // texts, which the test reads back to pick a key no layer overrides.
            Language.LoadLanguage();
            Language.CreateLanguageFile(builtIn);
            var defaults = ObjectXMLSerializer<List<LanguageText>>.Load(builtIn);
            var untouched = defaults.First(text => text.Key != "CMSettings_Linked" && text.Key != "SSTitle");

            // Slide takes SSTitle from its pane file, while None has no pane file and gets the
            // common text.
            Assert.Equal("Slides here", ShopperType.Slide.Title());
            Assert.Equal("common title", ShopperType.None.CurrentLanguage("SSTitle"));
            Assert.Equal("common linked", ShopperType.Slide.CurrentLanguage("CMSettings_Linked"));
            Assert.Equal(untouched.Value, ShopperType.Slide.CurrentLanguage(untouched.Key));
            // A key in no layer and not built in gives null.
            Assert.Null(ShopperType.Slide.CurrentLanguage("NoSuchKey"));
        }

        [Fact]
        public void Favorites_are_added_replaced_removed_and_read_back()
        {
            var favorites = new FavoritesList(ShopperType.Slide);
            // Clears favourites left from an earlier run, since the list loads its saved state
            // when constructed.
            foreach (var data in favorites.Favorites.ToList()) favorites.Remove(data);
            var added = new List<BaseData>();
            var removed = new List<BaseData>();
            favorites.FavoriteAdded += (s, e) => added.Add(e.Data);
            favorites.FavoriteRemoved += (s, e) => removed.Add(e.Data);

            favorites.Add(new SlideFavorite { Identifier = "deck", Id = 1, Title = "first", Source = @"C:\Decks\deck.pptx" });
            // Same Identifier and Id as the first: it replaces that entry, though FavoriteAdded
            // still fires, making 3 adds in all.
            favorites.Add(new SlideFavorite { Identifier = "deck", Id = 1, Title = "again", Source = @"C:\Decks\deck.pptx" });
            favorites.Add(new SlideFavorite { Identifier = "deck", Id = 2, Title = "second", Source = @"C:\Decks\deck.pptx" });
            // Removal matches on Identifier and Id only; the other fields are left empty here.
            favorites.Remove(new SlideFavorite { Identifier = "deck", Id = 2 });
            Assert.Equal(3, added.Count);
            Assert.Single(removed);
            Assert.Equal("again", Assert.Single(favorites.Favorites).Title);
            // A favourite sourced under C:\Decks means that folder needs syncing.
            Assert.True(favorites.SyncRequired(@"C:\Decks"));

            favorites.Serialize(ShopperType.Slide.FavoritesXml());
            var reloaded = new FavoritesList(ShopperType.Slide);
            // The file is deleted after the reload, so the next run starts with no saved
            // favourites.
            File.Delete(ShopperType.Slide.FavoritesXml());
            Assert.Equal("again", Assert.IsType<SlideFavorite>(Assert.Single(reloaded.Favorites)).Title);
            // No favourite has Id 5, so the filter leaves the list empty.
            reloaded.Filter(data => data.Id == 5);
            Assert.True(reloaded.IsEmpty());
        }

        [Fact]
        public void Priority_manager_returns_the_first_location_holding_the_file()
        {
            string low = Path.Combine(folder, "low"), high = Path.Combine(folder, "high"), mapped = Path.Combine(folder, "mapped");
            Directory.CreateDirectory(Path.Combine(low, "ValroTor", "SDPE"));
            Directory.CreateDirectory(Path.Combine(high, "ValroTor", "SDPE"));
            Directory.CreateDirectory(Path.Combine(mapped, "PP"));
            File.WriteAllText(Path.Combine(low, "ValroTor", "SDPE", "Config.xml"), "");
            File.WriteAllText(Path.Combine(high, "ValroTor", "SDPE", "Ribbon.xml"), "");
            File.WriteAllText(Path.Combine(mapped, "PP", "Config.xml"), "");

            var manager = new PriorityManager();
            // A null priority is accepted without adding a location.
            manager.AddPriority(null);
            manager.AddPriority(new Priority(high));
            manager.AddPriority(new Priority(low));
            manager.AddPriority(new Priority(mapped, ShopperType.Image));

            // Config exists only in low, so it is found there although high was added first.
            // Ribbon exists in both high and low setups only under high.
            Assert.Equal(Path.Combine(low, "ValroTor", "SDPE", "Config.xml"), Normal(manager.FindHighest(ShopperType.Slide, "Config")));
            Assert.Equal(Path.Combine(high, "ValroTor", "SDPE", "Ribbon.xml"), Normal(manager.FindHighest(ShopperType.Slide, "Ribbon")));
            // The mapped location, added for Image, looks in its PP subfolder, and Specific finds
            // Config there.
            Assert.Equal(Path.Combine(mapped, "PP", "Config.xml"), Normal(manager.FindHighest(ShopperType.Specific, "Config")));
            // No location serves Document, so the lookup returns null.
            Assert.Null(manager.FindHighest(ShopperType.Document, "Config"));
            // The first added location holding a folder for Slide wins, and high was added before
            // low.
            Assert.Equal(Path.Combine(high, "ValroTor", "SDPE"), Normal(manager.FindHighestFolder(ShopperType.Slide)));
        }

        /// <summary>
        /// Compares paths with "/" whatever separator the manager returns; null passes through.
        /// </summary>
        static string Normal(string path) => path?.Replace('\\', '/');

        [Fact]
        public void Ribbon_settings_relabel_hide_and_move_controls_of_the_host_program_only()
        {
            const string ns = "http://schemas.microsoft.com/office/2009/07/customui";
            string settings = Path.Combine(folder, "settings.xml");
            ObjectXMLSerializer<RibbonControls>.Save(new RibbonControls
            {
                Controls = new List<BRINENOR.EngineComponents.Configurations.Application.Ribbon.Control>
                {
                    new BRINENOR.EngineComponents.Configurations.Application.Ribbon.Control { Id = "searchButton", Label = " Find ", Visible = "FALSE", Ribbon = "PowerPoint" },
                    new BRINENOR.EngineComponents.Configurations.Application.Ribbon.Control { Id = "tagButton", Type = "button", Size = "large", ImageMso = "TagMarkComplete", Enabled = "maybe" },
                    new BRINENOR.EngineComponents.Configurations.Application.Ribbon.Control { Id = "wordButton", Label = "Word only", Ribbon = "Word" }
                }
            }, settings);
            // Ribbon settings are read from an encrypted RibbonSettings.sd registered at the
            // common root.
            Assert.True(new EncryptionEngine().EncryptFile(settings, Register("", "RibbonSettings.sd", "RibbonSettings.sd")));
            string customUi = "<customUI xmlns=\"" + ns + "\"><ribbon><tabs><tab id=\"t\" label=\"T\"><group id=\"g\">" +
                              "<button id=\"searchButton\" getLabel=\"GetLabel\" getVisible=\"GetVisible\" />" +
                              "<button id=\"tagButton\" image=\"tag\" getEnabled=\"GetEnabled\" />" +
                              "<button id=\"wordButton\" label=\"Word\" /></group></tab></tabs></ribbon></customUI>";

            var result = XDocument.Parse(new RibbonConfig(OfficeApplication.PowerPoint).ApplyRibbonSettings(customUi));

            var buttons = result.Descendants(XName.Get("button", ns)).ToDictionary(e => (string)e.Attribute("id"));
            // The label is trimmed and replaces the getLabel callback, and "FALSE" is written as a
            // plain "false" visible attribute.
            Assert.Equal("Find", (string)buttons["searchButton"].Attribute("label"));
            Assert.Null(buttons["searchButton"].Attribute("getLabel"));
            Assert.Equal("false", (string)buttons["searchButton"].Attribute("visible"));
            Assert.Equal("large", (string)buttons["tagButton"].Attribute("size"));
            // imageMso replaces image and size is added. The unrecognised Enabled value "maybe"
            // leaves the getEnabled callback in place.
            Assert.Equal("TagMarkComplete", (string)buttons["tagButton"].Attribute("imageMso"));
            Assert.Null(buttons["tagButton"].Attribute("image"));
            Assert.Equal("GetEnabled", (string)buttons["tagButton"].Attribute("getEnabled"));
            // An entry for the Word ribbon is not applied when the host is PowerPoint.
            Assert.Equal("Word", (string)buttons["wordButton"].Attribute("label"));
        }
    }
}
