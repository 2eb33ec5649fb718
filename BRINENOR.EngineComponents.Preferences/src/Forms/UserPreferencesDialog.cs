/*
 * A settings dialog that copies the current user settings into pending fields and builds a stack
 * of option controls whose change events write back into those fields. Which options appear
 * depends on the shopper type passed in and on configuration flags. When Apply is pressed, the
 * pending fields are merged with the untouched settings into one preferences object. That object
 * is applied globally, announced through SyncSettings and saved as XML. The constructor's order
 * matters: the pending fields must be loaded before any option is built, and the title label is
 * pushed back only after every option has been added.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BRINENOR.EngineComponents.CommonLibrary.Enums;
using BRINENOR.EngineComponents.Configurations.Application.Business;
using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Application.Serialization;
using BRINENOR.EngineComponents.Configurations.Delegates;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Search.Models;
using BRINENOR.EngineComponents.Preferences.Arguments;
using BRINENOR.EngineComponents.Preferences.Controls;
using BRINENOR.EngineComponents.Preferences.Extensions;
using BRINENOR.EngineComponents.Preferences.Models;

namespace BRINENOR.EngineComponents.Preferences.Forms
{
    public partial class UserPreferencesDialog : Form
    {
        /// <summary>
        /// Raised from the Apply handler once the new preferences have been applied globally; it
        /// carries only the keep-source-formatting choice and the insert type.
        /// </summary>
        public event SyncSettingsHandler SyncSettings;

        /// <summary>
        /// Pending values, seeded from UserSettings and changed only by the option handlers; they
        /// are read only when Apply builds the preferences. Options that are never shown leave
        /// their field at the loaded value, so Apply writes that setting back unchanged.
        /// </summary>
        int currentRoundCorners;
        bool currentAutoCrop;
        bool currentKeepSourceFormatting;
        bool currentInsertLinkedContent;
        bool currentSearchPath;
        Color currentThemeColor;
        /// <summary>
        /// These two change only through the dropdown handler, and which one changes depends on the
        /// shopper type.
        /// </summary>
        RepositoryItem currentDefaultRepository;
        RepositoryItem currentDefaultImageRepository;
        /// <summary>
        /// Selects which options are built, which configuration and language keys are read, and
        /// which repository field the dropdown updates.
        /// </summary>
        ShopperType shopperType;

        /// <summary>
        /// Options are docked Top inside settingsPanel and each one is brought to the front as it
        /// is added. WinForms docks controls from the back of the z-order forward, so every new
        /// option lands below the ones added before it.
        /// </summary>
        public UserPreferencesDialog(ShopperType shopperType)
        {
            InitializeComponent();
            this.shopperType = shopperType;

            // Must run first so that fields for options that are not built still hold real values
            // when Apply copies them out.
            LoadCurrentPreferences();    

            // The slide, document and image initializers are handed over together with the shopper
            // type, which decides the shopper-specific options added above the common ones.
            Settings.Instance.OfficeApplication.ApplyAppropriateAction(shopperType,
                () => { InitializeSlideShopperSettings(); },
                () => { InitializeDocumentShopperSettings(); },
                () => { InitializeImageShopperSettings(); });

            InitializeCommonSettings();
            // Moving the title to the back of the z-order makes it dock first, so it stays at the
            // top above every option brought to the front.
            settingsTitleLabel.SendToBack();

            // The dialog chrome always uses the Default shopper's language strings, whatever
            // shopperType is.
            settingsTitleLabel.Text = Language.CurrentLanguage(ShopperType.Default, "CMSettingsDialog_Title").ToUpperInvariant();
            versionLabel.Text = Language.CurrentLanguage(ShopperType.Default, "CMSettingsDialog_Version") + " " + Helpers.AssemblyHelper.AssemblyVersion;
            applyBtn.Text = Language.CurrentLanguage(ShopperType.Default, "CMSettingsDialog_ApplyButton");
            closeBtn.Text = Language.CurrentLanguage(ShopperType.Default, "CMSettingsDialog_CancelButton");
        }

        /// <summary>
        /// Insert type is reduced to a bool. Any value other than Linked reads as false, and Apply
        /// writes false back as Embedded, so a non-Linked, non-Embedded value becomes Embedded
        /// after Apply.
        /// </summary>
        void LoadCurrentPreferences()
        {
            currentRoundCorners = UserSettings.Instance.ImageToolsRoundCornersSize;
            currentAutoCrop = UserSettings.Instance.AutoCropView;
            currentKeepSourceFormatting = UserSettings.Instance.KeepSourceFormating;
            currentInsertLinkedContent = UserSettings.Instance.InsertType == InsertType.Linked;
            currentSearchPath = UserSettings.Instance.ShowPath;
            currentThemeColor = UserSettings.Instance.ThemeColor;
            currentDefaultRepository = UserSettings.Instance.DefaultRepository;
            currentDefaultImageRepository = UserSettings.Instance.DefaultImageRepository;
        }

        #region InitializeContextSettings

        /// <summary>
        /// Adds the auto-crop checkbox (except under Office XP) and the round-corners picker (only
        /// when its config flag is true). Each handler is attached before its value is set, so if
        /// setting the value raises the event, the field just receives the same value again.
        /// </summary>
        void InitializeImageShopperSettings()
        {
            if (Settings.Instance.OfficeVersion != OfficeVersion.OfficeXP)
            {
                var autoCropCheckBoxOption = new CheckBoxOption();
                autoCropCheckBoxOption.SetTooltip(shopperType.CurrentLanguage("ISSettings_AutoCropTitle"), shopperType.CurrentLanguage("ISSettings_AutoCropMessage"));
                autoCropCheckBoxOption.ValueChanged += autoCropCheckBoxOption_ValueChanged;
                autoCropCheckBoxOption.Title = shopperType.CurrentLanguage("CMPreview_AutoCrop");
                autoCropCheckBoxOption.Option = shopperType.CurrentLanguage("CMPreview_AutoCropDescription");
                // Re-reads the setting into the pending field as it sets the checkbox, keeping
                // both in step with what is displayed.
                autoCropCheckBoxOption.Checked = currentAutoCrop = UserSettings.Instance.AutoCropView;
                autoCropCheckBoxOption.Dock = DockStyle.Top;
                settingsPanel.Controls.Add(autoCropCheckBoxOption);
                autoCropCheckBoxOption.BringToFront();
            }

            // The round-corners option is controlled by configuration, not by the Office version.
            if (shopperType.CurrentConfig<bool>("ImageToolsRoundCornersVisible"))
            {
                var roundCornersNumberPickerOption = new NumberPickerOption();
                roundCornersNumberPickerOption.SetTooltip(shopperType.CurrentLanguage("ISSettings_RoundCornersTitle"), shopperType.CurrentLanguage("ISSettings_RoundCornersMessage"));
                roundCornersNumberPickerOption.NumberChanged += roundCornersNumberPickerOption_NumberChanged;
                roundCornersNumberPickerOption.Title = shopperType.CurrentLanguage("CMNavigation_RoundCorners");
                roundCornersNumberPickerOption.Option = shopperType.CurrentLanguage("CMNavigation_RoundCornersSize");
                roundCornersNumberPickerOption.Value = currentRoundCorners = UserSettings.Instance.ImageToolsRoundCornersSize;
                roundCornersNumberPickerOption.Dock = DockStyle.Top;
                settingsPanel.Controls.Add(roundCornersNumberPickerOption);
                roundCornersNumberPickerOption.BringToFront();
            }
        }

        /// <summary>
        /// Adds the keep-source-formatting checkbox when the first element of the keep-source
        /// configuration is true. It then adds the linked-content checkbox unless linking is
        /// disabled or forced.
        /// </summary>
        void InitializeSlideShopperSettings()
        {
            var keepSourceConfig = shopperType.GetKeepSourceConfig();
            if (keepSourceConfig.Item1)
            {
                var keepSourceFormatingContentCheckBoxOption = new CheckBoxOption();
                keepSourceFormatingContentCheckBoxOption.SetTooltip(shopperType.CurrentLanguage("CMSettings_FormattingTitle"), shopperType.CurrentLanguage("CMSettings_FormattingMessage"));
                keepSourceFormatingContentCheckBoxOption.ValueChanged += keepSourceFormatingContentCheckBoxOption_ValueChanged;
                keepSourceFormatingContentCheckBoxOption.Title = shopperType.CurrentLanguage("SSSettingsDialog_KeepSourceFormatting");
                keepSourceFormatingContentCheckBoxOption.Option = shopperType.CurrentLanguage("SSSettingsDialog_KeepSourceFormattingDescription");
                keepSourceFormatingContentCheckBoxOption.Checked = currentKeepSourceFormatting = UserSettings.Instance.KeepSourceFormating;
                keepSourceFormatingContentCheckBoxOption.Dock = DockStyle.Top;
                settingsPanel.Controls.Add(keepSourceFormatingContentCheckBoxOption);
                keepSourceFormatingContentCheckBoxOption.BringToFront();
            }

            // Both early returns skip only the linked-content option. When it is hidden,
            // currentInsertLinkedContent keeps its loaded value, so Apply re-saves the existing
            // insert type.
            if (!shopperType.CurrentConfig<bool>("EnableLinkedContent")) return;
            if (shopperType.CurrentConfig<bool>("AlwaysLinkContent")) return;

            var insertLinkedContentCheckBoxOption = new CheckBoxOption();
            insertLinkedContentCheckBoxOption.SetTooltip(shopperType.CurrentLanguage("SSSettings_LinkTitle"), shopperType.CurrentLanguage("SSSettings_LinkMessage"));
            insertLinkedContentCheckBoxOption.ValueChanged += insertLinkedContentCheckBoxOption_ValueChanged;
            insertLinkedContentCheckBoxOption.Title = shopperType.CurrentLanguage("CMSettingsDialog_DoubleClickGroup");
            insertLinkedContentCheckBoxOption.Option = shopperType.CurrentLanguage("CMSettings_Linked");
            insertLinkedContentCheckBoxOption.Checked = currentInsertLinkedContent = UserSettings.Instance.InsertType == InsertType.Linked;
            insertLinkedContentCheckBoxOption.Dock = DockStyle.Top;
            settingsPanel.Controls.Add(insertLinkedContentCheckBoxOption);
            insertLinkedContentCheckBoxOption.BringToFront();
        }

        /// <summary>
        /// Same gating as the slide version, with document-specific tooltip and option text. No
        /// other document-only options are added.
        /// </summary>
        void InitializeDocumentShopperSettings()
        {
            if (!shopperType.CurrentConfig<bool>("EnableLinkedContent")) return;
            if (shopperType.CurrentConfig<bool>("AlwaysLinkContent")) return;

            var insertLinkedContentCheckBoxOption = new CheckBoxOption();
            insertLinkedContentCheckBoxOption.SetTooltip(shopperType.CurrentLanguage("DBSettings_LinkTitle"), shopperType.CurrentLanguage("DBSettings_LinkMessage"));
            insertLinkedContentCheckBoxOption.ValueChanged += insertLinkedContentCheckBoxOption_ValueChanged;
            insertLinkedContentCheckBoxOption.Title = shopperType.CurrentLanguage("CMSettingsDialog_DoubleClickGroup");
            insertLinkedContentCheckBoxOption.Option = shopperType.CurrentLanguage("DBSettingsDialog_InsertLinked");
            insertLinkedContentCheckBoxOption.Checked = currentInsertLinkedContent = UserSettings.Instance.InsertType == InsertType.Linked;
            insertLinkedContentCheckBoxOption.Dock = DockStyle.Top;
            settingsPanel.Controls.Add(insertLinkedContentCheckBoxOption);
            insertLinkedContentCheckBoxOption.BringToFront();
        }

        /// <summary>
        /// Adds the options every shopper type gets, in this order: the show-path checkbox, the
        /// theme color picker, then the default repository dropdown, which therefore appears
        /// lowest.
        /// </summary>
        void InitializeCommonSettings()
        {
            var searchCheckBoxOption = new CheckBoxOption();
            searchCheckBoxOption.SetTooltip(shopperType.CurrentLanguage("CMSettings_PathTitle"), shopperType.CurrentLanguage("CMSettings_PathMessage"));
            searchCheckBoxOption.ValueChanged += searchCheckBoxOption_ValueChanged;
            searchCheckBoxOption.Title = shopperType.CurrentLanguage("CMGroupBoxPathText");
            searchCheckBoxOption.Option = shopperType.CurrentLanguage("CMCheckBoxPathText");
            searchCheckBoxOption.Checked = currentSearchPath = UserSettings.Instance.ShowPath;
            searchCheckBoxOption.Dock = DockStyle.Top;
            settingsPanel.Controls.Add(searchCheckBoxOption);
            searchCheckBoxOption.BringToFront();

            var themeColorPickerOption = new ColorPickerOption();
            themeColorPickerOption.SetTooltip(shopperType.CurrentLanguage("CMSettings_ThemeTitle"), shopperType.CurrentLanguage("CMSettings_ThemeMessage"));
            themeColorPickerOption.ColorChanged += themeColorPickerOption_ColorChanged;
            themeColorPickerOption.Title = shopperType.CurrentLanguage("CMSettingsDialog_ThemeGroup");
            themeColorPickerOption.Color = currentThemeColor = UserSettings.Instance.ThemeColor;
            themeColorPickerOption.Dock = DockStyle.Top;
            settingsPanel.Controls.Add(themeColorPickerOption);
            themeColorPickerOption.BringToFront();

            var defaultRepositoryOption = new DropDownOption();
            defaultRepositoryOption.SetTooltip(shopperType.CurrentLanguage("CMSettings_DefaultRepositoryTitle"), shopperType.CurrentLanguage("CMSettings_DefaultRepositoryMessage"));
            defaultRepositoryOption.SelectedValueChanged += defaultRepositoryOption_SelectedValueChanged;
            defaultRepositoryOption.Title = shopperType.CurrentLanguage("CMGroupBoxDefaultRepositoryText");            
            // Only two fillers are passed here, one for the general repositories and one for image
            // repositories. If the filler that runs finds the repository kind Unknown, the
            // dropdown is left with no options.
            Settings.Instance.OfficeApplication.ApplyAppropriateAction(shopperType,
                () => { LoadDefaultRepositoryCombo(defaultRepositoryOption); },
                () => { LoadDefaultImageRepositoryCombo(defaultRepositoryOption); });
            defaultRepositoryOption.Dock = DockStyle.Top;
            settingsPanel.Controls.Add(defaultRepositoryOption);
            defaultRepositoryOption.BringToFront();
        }

        #endregion InitializeContextSettings

        #region Handle Events

        protected void roundCornersNumberPickerOption_NumberChanged(object sender, NumberPickerOptionEventArgs eventArgs)
        {
            currentRoundCorners = eventArgs.Value;
        }

        protected void autoCropCheckBoxOption_ValueChanged(object sender, CheckOptionEventArgs eventArgs)
        {
            currentAutoCrop = eventArgs.Checked;
        }

        protected void keepSourceFormatingContentCheckBoxOption_ValueChanged(object sender, CheckOptionEventArgs eventArgs)
        {
            currentKeepSourceFormatting = eventArgs.Checked;
        }

        protected void insertLinkedContentCheckBoxOption_ValueChanged(object sender, CheckOptionEventArgs eventArgs)
        {
            currentInsertLinkedContent = eventArgs.Checked;
        }

        protected void searchCheckBoxOption_ValueChanged(object sender, CheckOptionEventArgs eventArgs)
        {
            currentSearchPath = eventArgs.Checked;
        }

        protected void themeColorPickerOption_ColorChanged(object sender, ColorPickerOptionEventArgs eventArgs)
        {
            currentThemeColor = eventArgs.Color;
        }

        /// <summary>
        /// The cast assumes every dropdown entry is a RepositoryItem, which holds because only
        /// repository items are added by the two loaders. For the Default shopper type the
        /// selection is ignored, so neither repository field changes.
        /// </summary>
        protected void defaultRepositoryOption_SelectedValueChanged(object sender, ComboBoxOptionEventArgs eventArgs)
        {
            if(shopperType == ShopperType.Image)
            {
                currentDefaultImageRepository = (RepositoryItem)eventArgs.SelectedValue;
            }
            else if(shopperType != ShopperType.Default)
            {
                currentDefaultRepository = (RepositoryItem)eventArgs.SelectedValue;
            }
        }

        #endregion Handle Events

        /// <summary>
        /// When the standard repository is Unknown, the dropdown is left untouched. Otherwise
        /// predefined repositories are listed first, then custom ones. A predefined entry whose
        /// Path equals the configured DefaultRepository is remembered; if several match, the last
        /// one wins.
        /// </summary>
        void LoadDefaultRepositoryCombo(DropDownOption repositoryOption)
        {
            if (Settings.Instance.StandardRepository != Repository.Unknown)
            {
                repositoryOption.Options.Clear();
                RepositoryItem defaultRepository = null;

                foreach (var repository in Settings.Instance.PredefinedRepositories)
                {
                    var repo = repository;
                    repositoryOption.Options.Add(repo);

                    if (repo.Path == shopperType.CurrentConfig<string>("DefaultRepository"))
                    {
                        defaultRepository = repo;
                    }
                }

                foreach (var repository in Settings.Instance.CustomRepositories)
                {
                    var repo = repository;
                    repositoryOption.Options.Add(repo);
                }

                // Selection priority: the user's saved default if it is non-null and its directory
                // exists, otherwise the configured default if found and existing, otherwise the
                // first entry. For example, if the saved folder was deleted and the configured one
                // exists, the configured one is selected.
                if (repositoryOption.Options.Count > 0)
                {
                    if (UserSettings.Instance.DefaultRepository != null && Directory.Exists(UserSettings.Instance.DefaultRepository.Path))
                    {
                        // Setting SelectedItem after the handler was attached may raise
                        // SelectedValueChanged, which would copy this item into the pending
                        // repository field.
                        repositoryOption.SelectedItem = UserSettings.Instance.DefaultRepository;
                    }
                    else
                    {
                        repositoryOption.SelectedItem = defaultRepository != null && Directory.Exists(defaultRepository.Path) ? defaultRepository : repositoryOption.Options[0];
                    }
                }
            }
        }

        /// <summary>
        /// Image counterpart of LoadDefaultRepositoryCombo with the same listing order and
        /// selection priority. Unlike that method, the configured default is always read from the
        /// Image shopper's configuration, not from shopperType.
        /// </summary>
        void LoadDefaultImageRepositoryCombo(DropDownOption repositoryOption)
        {
            if (Settings.Instance.ImageRepository == Repository.Unknown) return;

            repositoryOption.Options.Clear();
            RepositoryItem defaultRepository = null;

            foreach (var repository in Settings.Instance.PredefinedImageRepositories)
            {
                var repo = repository;
                repositoryOption.Options.Add(repo);

                if (repo.Path == ShopperType.Image.CurrentConfig<string>("DefaultImageRepository"))
                {
                    defaultRepository = repo;
                }
            }

            foreach (var repository in Settings.Instance.CustomImageRepositories)
            {
                var repo = repository;
                repositoryOption.Options.Add(repo);
            }

            // With no predefined or custom image repositories, nothing is selected and
            // currentDefaultImageRepository keeps its loaded value.
            if (repositoryOption.Options.Count > 0)
            {
                if (UserSettings.Instance.DefaultImageRepository != null && Directory.Exists(UserSettings.Instance.DefaultImageRepository.Path))
                {
                    repositoryOption.SelectedItem = UserSettings.Instance.DefaultImageRepository;
                }
                else
                {
                    repositoryOption.SelectedItem = defaultRepository != null && Directory.Exists(defaultRepository.Path) ? defaultRepository : repositoryOption.Options[0];
                }
            }
        }

        #region Events

        /// <summary>
        /// With no subscribers the call does nothing; the null check avoids invoking an empty
        /// delegate.
        /// </summary>
        protected void OnSyncSettings(SettingsEventArgs eventArgs)
        {
            if (SyncSettings != null)
            {
                SyncSettings(this, eventArgs);
            }
        }

        #endregion Events

        /// <summary>
        /// applyBtn has DialogResult OK, so the dialog closes after this runs. A complete
        /// preferences object is built because the whole file is saved. Only insert type,
        /// keep-source formatting, theme, auto-crop, round corners, show-path and the two
        /// repositories come from this dialog. Everything else is copied from UserSettings and
        /// SearchUserSettings so it survives the save unchanged.
        /// </summary>
        private void applyBtn_Click(object sender, EventArgs e)
        {
            UserPreferences userSettings = new UserPreferences
                                        {
                                            InsertType = currentInsertLinkedContent ? InsertType.Linked : InsertType.Embedded,
                                            ImageInsertTypeLinked = UserSettings.Instance.ImageInsertTypeLinked,
                                            KeepSourceFormating = currentKeepSourceFormatting,
                                            ThemeColor = currentThemeColor,
                                            AutoCropView = currentAutoCrop,
                                            ImageToolsRoundingValue = currentRoundCorners,
                                            Zoom = UserSettings.Instance.Zoom,
                                            ShowThumbnails = UserSettings.Instance.ShowThumbnails,
                                            ShowImageThumbnails = UserSettings.Instance.ShowImageThumbnails,
                                            ShowDetails = UserSettings.Instance.ShowDetails,
                                            ShowImageDetails = UserSettings.Instance.ShowImageDetails,
                                            MetaTemplateLocation = UserSettings.Instance.MetaTemplateLocation,
                                            MultipagePageSize = UserSettings.Instance.MultipagePageSize,
                                            Match = SearchUserSettings.Instance.Match,
                                            MatchCase = SearchUserSettings.Instance.MatchCase,
                                            Rank = SearchUserSettings.Instance.Rank,
                                            SearchGlobal = SearchUserSettings.Instance.SearchGlobal,
                                            SearchIn = SearchUserSettings.Instance.SearchIn,
                                            ShowPath = currentSearchPath,
                                            DefaultRepositoryItem = currentDefaultRepository,
                                            DefaultImageRepositoryItem = currentDefaultImageRepository,
                                           MergePrefferedPath = UserSettings.Instance.MergePrefferedPath
                                        };

            // Called before the event is raised, so SyncSettings handlers run after
            // SetGlobalSettings has been called with the new values.
            userSettings.SetGlobalSettings();

            // Uses the same true-to-Linked, false-to-Embedded mapping as the InsertType property
            // above, so the event and the saved file agree.
            var settingsEventArgs = new SettingsEventArgs(currentKeepSourceFormatting,
                                                           currentInsertLinkedContent ? InsertType.Linked : InsertType.Embedded);
            OnSyncSettings(settingsEventArgs);

            // Persisting happens last, after global application and notification.
            ObjectXMLSerializer<UserPreferences>.Save(userSettings, ShopperTypeExtensions.UserPreferencesXml);
        }

        /// <summary>
        /// Disposes the designer's component container, when one exists, on explicit disposal, then
        /// lets the base Form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
