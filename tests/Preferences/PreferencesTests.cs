/*
 * Checks how user preferences are stored and applied. The first load writes a preferences file of
 * defaults, and later loads push the file's values into the shared settings singletons. An
 * unreadable file is left untouched, a one-time version upgrade rewrites the search options, and
 * the preferences dialog raises its sync event and saves on accept. Every test starts and ends
 * with no preferences file, so each load in a test begins as a first start unless the test writes
 * the file itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Application.Serialization;
using BRINENOR.EngineComponents.Configurations.Delegates;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Search.Enums;
using BRINENOR.EngineComponents.Configurations.Search.Models;
using BRINENOR.EngineComponents.Preferences.Controls;
using BRINENOR.EngineComponents.Preferences.Forms;
using BRINENOR.EngineComponents.Preferences.Models;
using BRINENOR.EngineComponents.Preferences.Update;
using Microsoft.Win32;
using Xunit;
using PreferencesStore = BRINENOR.EngineComponents.Preferences.Business.Preferences;
using static Tests.ControlTree;

namespace Tests.Preferences
{
    /// <summary>
    /// xUnit runs the classes of one collection one after another, which matters because every test
    /// here reads and writes the same process-wide Settings, UserSettings and configuration state.
    /// </summary>
    [Collection("Configurations")]
    public class PreferencesTests : IDisposable
    {
        /// <summary>
        /// Runs before each test: with PowerPoint as the host it loads configuration and language,
        /// then removes any preferences file so the next LoadPreferences meets a first start.
        /// </summary>
        public PreferencesTests()
        {
            Settings.Instance.OfficeApplication = OfficeApplication.PowerPoint;
            Config.LoadConfig();
            Language.LoadLanguage();
            File.Delete(ShopperTypeExtensions.UserPreferencesXml);
        }

        public void Dispose()
        {
            File.Delete(ShopperTypeExtensions.UserPreferencesXml);
            // The key constant is joined to "HKEY_CURRENT_USER" elsewhere in these tests, so it
            // begins with a separator; Substring(1) drops it because OpenSubKey takes a path
            // relative to the hive. Removing VersionUpdate lets the upgrade run again in a later
            // test, and the null check covers a key that was never created.
            using (var key = Registry.CurrentUser.OpenSubKey(Constants.AddinConfigurationKey.Substring(1), true)) key?.DeleteValue("VersionUpdate", false);
        }

        [Fact]
        public void First_start_writes_the_default_preferences_and_later_starts_load_the_file()
        {
            // With no file present this load writes the defaults, which the next lines read back
            // from disk.
            PreferencesStore.LoadPreferences();

            var saved = ObjectXMLSerializer<UserPreferences>.Load(ShopperTypeExtensions.UserPreferencesXml);
            Assert.Equal(SearchIn.All | SearchIn.Tag, saved.SearchIn);
            Assert.Equal(InsertType.UnlinkedInsert, saved.InsertType);
            Assert.Equal(10, saved.Zoom);
            Assert.Equal(5, saved.ImageToolsRoundingValue);
            // The theme colour is checked on the live settings, not on the saved copy.
            Assert.Equal(System.Drawing.Color.FromArgb(0, 169, 254).ToArgb(), UserSettings.Instance.ThemeColor.ToArgb());

            saved.Zoom = 4;
            saved.Match = Match.Exact;
            saved.ThemeColor = System.Drawing.Color.FromArgb(33, 115, 70);
            // Editing the file and loading again shows that a later start takes its values from
            // the file, spread over both UserSettings and SearchUserSettings.
            ObjectXMLSerializer<UserPreferences>.Save(saved, ShopperTypeExtensions.UserPreferencesXml);
            PreferencesStore.LoadPreferences();

            Assert.Equal(4, UserSettings.Instance.Zoom);
            Assert.Equal(Match.Exact, SearchUserSettings.Instance.Match);
            Assert.Equal(System.Drawing.Color.FromArgb(33, 115, 70).ToArgb(), UserSettings.Instance.ThemeColor.ToArgb());
        }

        [Fact]
        public void A_preferences_file_that_can_t_be_read_is_left_as_it_is_and_nothing_is_applied()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ShopperTypeExtensions.UserPreferencesXml));
            // Truncated XML that cannot be deserialized.
            File.WriteAllText(ShopperTypeExtensions.UserPreferencesXml, "<UserPreferences><Zoom>abc");
            // A known value set beforehand; it must survive the failed load unchanged.
            UserSettings.Instance.Zoom = 7;

            PreferencesStore.LoadPreferences();

            Assert.Equal(7, UserSettings.Instance.Zoom);
            Assert.Equal("<UserPreferences><Zoom>abc", File.ReadAllText(ShopperTypeExtensions.UserPreferencesXml));
        }

        [Fact]
        public void The_version_upgrade_adds_the_tag_search_option_once()
        {
            string slideFile = ShopperType.Slide.GetPreferencesFilePath();
            // A file whose search flags lack Tag, as written before the tag search option existed.
            ObjectXMLSerializer<UserPreferences>.Save(new UserPreferences { SearchIn = SearchIn.Title | SearchIn.Content }, slideFile);
            // The add-in calls Update from its own assembly, version 1.7.1 or later: a call made
            // through the runtime library (version 4.0) stands for it here.
            Action<ShopperType> update = VersionManager.Update;

            // The first run adds Tag to the saved flags and records 1.7.1 as the version update in
            // the registry.
            update.DynamicInvoke(ShopperType.Slide);
            Assert.Equal(SearchIn.Title | SearchIn.Content | SearchIn.Tag, ObjectXMLSerializer<UserPreferences>.Load(slideFile).SearchIn);
            Assert.Equal("1.7.1", Registry.GetValue(@"HKEY_CURRENT_USER" + Constants.AddinConfigurationKey, "VersionUpdate", null));

            // Written again without Tag: with the version now recorded in the registry, the second
            // run must leave the file as it is.
            ObjectXMLSerializer<UserPreferences>.Save(new UserPreferences { SearchIn = SearchIn.Title }, slideFile);
            update.DynamicInvoke(ShopperType.Slide);
            Assert.Equal(SearchIn.Title, ObjectXMLSerializer<UserPreferences>.Load(slideFile).SearchIn);
            File.Delete(slideFile);
        }

        [Fact]
        public void Applying_the_dialog_raises_SyncSettings_and_saves_the_choices()
        {
            // A first load writes the defaults the dialog starts from.
            PreferencesStore.LoadPreferences();
            SettingsEventArgs synced = null;
            using (var dialog = new UserPreferencesDialog(ShopperType.Slide))
            {
                dialog.SyncSettings += (sender, e) => synced = e;
                // Descendants walks the whole control tree; the slide dialog is expected to carry
                // exactly three check-box options, each then flipped from its starting state.
                var options = Descendants(dialog).OfType<CheckBoxOption>().ToList();
                Assert.Equal(3, options.Count);
                foreach (var option in options) option.Checked = !option.Checked;

                // PerformClick does nothing on a button that cannot be selected, and a button on a
                // hidden form cannot be, so the dialog is shown first.
                dialog.Show();
                ((IButtonControl)dialog.AcceptButton).PerformClick();
            }

            Assert.NotNull(synced);
            // Flipping the defaults is expected to turn keep-source-formatting on and switch the
            // insert type to Linked.
            Assert.True(synced.KeepSourceFormatting);
            Assert.Equal(InsertType.Linked, synced.InsertType);
            // Loading again reads the file, proving the choices were saved and not only raised in
            // the event.
            PreferencesStore.LoadPreferences();
            Assert.Equal(InsertType.Linked, UserSettings.Instance.InsertType);
            Assert.False(UserSettings.Instance.ShowPath);
            Assert.True(UserSettings.Instance.KeepSourceFormating);
        }
    }
}
