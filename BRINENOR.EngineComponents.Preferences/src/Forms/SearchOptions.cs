/*
 * Provides a WinForms user control that edits search preferences: which fields to search,
 * repository scope, case matching, term ranking and match mode. The constructor fills the
 * localized texts, but a caller must then invoke LoadOptions with a shopper type. LoadOptions
 * records that type, lays out the controls for the current office application and fills them from
 * SearchUserSettings.Instance while suppressEvents keeps the change handlers quiet. After that,
 * each checkbox or combo change is written straight back to SearchUserSettings.Instance.
 * SaveChanges merges these values with the general UserSettings into a UserPreferences object,
 * applies it globally and serializes it to XML.
 */
using BRINENOR.EngineComponents.Configurations.Application.Business;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Search.Models;
using BRINENOR.EngineComponents.Preferences.Extensions;
using BRINENOR.EngineComponents.Preferences.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Rank = BRINENOR.EngineComponents.Configurations.Search.Enums.Rank;
using Match = BRINENOR.EngineComponents.Configurations.Search.Enums.Match;
using SearchIn = BRINENOR.EngineComponents.Configurations.Search.Enums.SearchIn;
using Settings = BRINENOR.EngineComponents.Configurations.Models.Settings;
using ObjectXMLSerializer = BRINENOR.EngineComponents.Configurations.Application.Serialization.ObjectXMLSerializer<BRINENOR.EngineComponents.Preferences.Models.UserPreferences>;
using ShopperTypeExtensions = BRINENOR.EngineComponents.Configurations.Extensions.ShopperTypeExtensions;

namespace BRINENOR.EngineComponents.Preferences.Forms
{
    public class SearchOptions : UserControl
    {
        /// <summary>
        /// Maps each Rank to its localized display text. The combo box holds only these strings, so
        /// GetKeyByValue reverses the lookup to turn a selection back into a Rank.
        /// </summary>
        private IDictionary<Rank, string> rankLanguage;
        /// <summary>
        /// Maps each Match to its localized display text and is looked up in both directions, the
        /// same way as rankLanguage.
        /// </summary>
        private IDictionary<Match, string> matchLanguage;
        #region...private bool suppressEvents...
        /// <summary>
        /// Set to true while LoadOptions assigns Checked and SelectedItem in code. Every change
        /// handler returns early while it is set, so loading the stored values never writes them
        /// back to SearchUserSettings.
        /// </summary>
        private bool suppressEvents;
        #endregion

        #region...private ShopperType _shoppertype...
        /// <summary>
        /// Holds the shopper type passed to LoadOptions. The three visibility properties throw
        /// while it is ShopperType.Undefined, so it must be assigned before they are read.
        /// </summary>
        private ShopperType _shoppertype;
        #endregion

        #region...private TableLayoutPanel tableLayoutPanel1...
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        #endregion

        #region...private ComboBox rankComboBox...
        private System.Windows.Forms.ComboBox rankComboBox;
        #endregion

        #region...private CheckBox searchInTitleCheckBox...
        private System.Windows.Forms.CheckBox searchInTitleCheckBox;
        #endregion

        #region...private ComboBox matchComboBox...
        private System.Windows.Forms.ComboBox matchComboBox;
        #endregion

        #region...private CheckBox matchCaseCheckBox...
        private System.Windows.Forms.CheckBox matchCaseCheckBox;
        #endregion

        #region...private CheckBox globalSearchCheckBox...
        private System.Windows.Forms.CheckBox globalSearchCheckBox;
        #endregion

        #region...private GroupBox advancedGroupBox...
        private System.Windows.Forms.GroupBox advancedGroupBox;
        #endregion

        #region...private GroupBox searchInGroupBox...
        private System.Windows.Forms.GroupBox searchInGroupBox;
        #endregion

        #region...private CheckBox searchInDescriptionCheckBox...
        private System.Windows.Forms.CheckBox searchInDescriptionCheckBox;
        #endregion

        #region...private CheckBox searchInNameCheckBox...
        private System.Windows.Forms.CheckBox searchInNameCheckBox;
        #endregion

        #region...private GroupBox locationGroupBox...
        private System.Windows.Forms.GroupBox locationGroupBox;
        #endregion

        #region...private CheckBox searchInContentCheckBox...
        private System.Windows.Forms.CheckBox searchInContentCheckBox;
        #endregion

        #region...private PictureBox searchInHelpPic...
        private System.Windows.Forms.PictureBox searchInHelpPic;
        #endregion

        #region...private PictureBox matchCaseHelpPic...
        private System.Windows.Forms.PictureBox matchCaseHelpPic;
        #endregion

        #region...private PictureBox globalHelpPic...
        private System.Windows.Forms.PictureBox globalHelpPic;
        #endregion

        #region...private PictureBox matchHelpPic...
        private System.Windows.Forms.PictureBox matchHelpPic;
        #endregion

        #region...private PictureBox rankHelpPic...
        private System.Windows.Forms.PictureBox rankHelpPic;
        #endregion

        #region...private Label termsLbl...
        private System.Windows.Forms.Label termsLbl;
        #endregion

        #region...private Label matchLbl...
        private System.Windows.Forms.Label matchLbl;
        #endregion

        #region...private ToolTip searchOptionsTooltip...
        private System.Windows.Forms.ToolTip searchOptionsTooltip;
        #endregion

        #region...private CheckBox searchInTagCheckBox...
        private System.Windows.Forms.CheckBox searchInTagCheckBox;
        #endregion

        /// <summary>
        /// Owns the ToolTip created in InitializeComponent and is disposed together with the
        /// control.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the designer controls first, because SetControlsNames writes to them. The
        /// tooltips on the help icons are not set here; LoadOptions sets them later through
        /// SetControlTexts.
        /// </summary>
        public SearchOptions()
        {
            InitializeComponent();

            // Both dictionaries exist even at design time, where they stay empty. Any later
            // indexer lookup into them would then throw KeyNotFoundException.
            rankLanguage = new Dictionary<Rank, string>();
            matchLanguage = new Dictionary<Match, string>();

            //solves the problem with Visual Studio failing to laod the designer because of Language methods
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                rankLanguage.Add(Rank.Default, Language.CurrentLanguage(ShopperType.General, "CMSettingsSearch_RankDefault"));
                rankLanguage.Add(Rank.First, Language.CurrentLanguage(ShopperType.General, "CMSettingsSearch_RankFirst"));

                matchLanguage.Add(Match.Both, Language.CurrentLanguage(ShopperType.General, "CMSettingsSearch_MatchBoth"));
                matchLanguage.Add(Match.Full, Language.CurrentLanguage(ShopperType.General, "CMSettingsSearch_MatchFull"));
                matchLanguage.Add(Match.Individual, Language.CurrentLanguage(ShopperType.General, "CMSettingsSearch_MatchIndividual"));

                SetControlsNames();
            }
        }

        /// <summary>
        /// Gives each help icon a localized title and message through the SetToolTip extension. It
        /// is called from LoadOptions, not from the constructor.
        /// </summary>
        private void SetControlTexts()
        {
            searchInHelpPic.SetToolTip(Language.CurrentLanguage(ShopperType.General, "CMSettings_SearchInTitle"), Language.CurrentLanguage(ShopperType.General, "CMSettings_SearchInMessage"));
            globalHelpPic.SetToolTip(Language.CurrentLanguage(ShopperType.General, "CMSettings_SearchLocationTitle"), Language.CurrentLanguage(ShopperType.General, "CMSettings_SearchLocationMessage"));
            matchCaseHelpPic.SetToolTip(Language.CurrentLanguage(ShopperType.General, "CMSettings_MatchCaseTitle"), Language.CurrentLanguage(ShopperType.General, "CMSettings_MatchCaseMessage"));
            rankHelpPic.SetToolTip(Language.CurrentLanguage(ShopperType.General, "CMSettings_RankTitle"), Language.CurrentLanguage(ShopperType.General, "CMSettings_RankMessage"));
            matchHelpPic.SetToolTip(Language.CurrentLanguage(ShopperType.General, "CMSettings_MatchTitle"), Language.CurrentLanguage(ShopperType.General, "CMSettings_MatchMessage"));
        }


        /// <summary>
        /// The terms and match labels use AutoEllipsis and may be cut short. Each one therefore
        /// also gets a tooltip holding its full localized text.
        /// </summary>
        private void SetControlsNames()
        {
            searchInGroupBox.Text = Language.CurrentLanguage(ShopperType.General, "CMSettingsSearch_SearchInGroup");
            searchInNameCheckBox.Text = Language.CurrentLanguage(ShopperType.General, "CMSettingsSearch_SearchInName");
            searchInTitleCheckBox.Text = Language.CurrentLanguage(ShopperType.General, "CMSettingsSearch_SearchInTitle");
            searchInDescriptionCheckBox.Text = Language.CurrentLanguage(ShopperType.General, "CMSettingsSearch_SearchInDescription");
            searchInTagCheckBox.Text = Language.CurrentLanguage(ShopperType.General, "CMSettingsSearch_SearchInTag");
            searchInContentCheckBox.Text = Language.CurrentLanguage(ShopperType.General, "CMSettingsSearch_SearchInContent");

            locationGroupBox.Text = Language.CurrentLanguage(ShopperType.General, "CMSettingsSearch_RepositoryGroup");
            globalSearchCheckBox.Text = Language.CurrentLanguage(ShopperType.General, "CMSettingsSearch_SearchLocation");
            matchCaseCheckBox.Text = Language.CurrentLanguage(ShopperType.General, "CMSettingsSearch_MatchCase");

            advancedGroupBox.Text = Language.CurrentLanguage(ShopperType.General, "CMSettingsSearch_AdvancedGroup");
            termsLbl.Text = Language.CurrentLanguage(ShopperType.General, "CMSettingsSearch_TermsLabel");
            searchOptionsTooltip.SetToolTip(termsLbl, Language.CurrentLanguage(ShopperType.General, "CMSettingsSearch_TermsLabel"));
            matchLbl.Text = Language.CurrentLanguage(ShopperType.General, "CMSettingsSearch_MatchTerms");
            searchOptionsTooltip.SetToolTip(matchLbl, Language.CurrentLanguage(ShopperType.General, "CMSettingsSearch_MatchTerms"));
        }

        /// <summary>
        /// Adds the display strings in the order Default, First. It appends without clearing, and
        /// each string must stay unique because GetKeyByValue maps text back to a Rank.
        /// </summary>
        private void LoadSearchRack(ComboBox comboBox)
        {
            comboBox.Items.Add(rankLanguage[Rank.Default]);
            comboBox.Items.Add(rankLanguage[Rank.First]);
        }

        /// <summary>
        /// Adds the display strings in the order Both, Full, Individual. The same uniqueness rule
        /// as in LoadSearchRack applies to them.
        /// </summary>
        private void LoadSearchMatch(ComboBox comboBox)
        {
            comboBox.Items.Add(matchLanguage[Match.Both]);
            comboBox.Items.Add(matchLanguage[Match.Full]);
            comboBox.Items.Add(matchLanguage[Match.Individual]);
        }

        /// <summary>
        /// Only ever sets boxes to checked and never unchecks them, so a box the caller has already
        /// checked stays checked. SearchIn.All checks all four boxes at once. Otherwise each flag
        /// is tested on its own; for example, Description|Tag checks just those two boxes. The
        /// title flag counts only when the office application is PowerPoint.
        /// </summary>
        private void LoadSearchIn(CheckBox descriptionCheckBox, CheckBox titleCheckBox, CheckBox contentCheckBox, CheckBox tagCheckBox, SearchIn searchInValue)
        {
            if (searchInValue == SearchIn.All)
            {
                descriptionCheckBox.Checked = true;
                titleCheckBox.Checked = true;
                contentCheckBox.Checked = true;
                tagCheckBox.Checked = true;
            }
            else
            {
                if ((searchInValue & SearchIn.Description) == SearchIn.Description)
                {
                    descriptionCheckBox.Checked = true;
                }
                if ((searchInValue & SearchIn.Tag) == SearchIn.Tag)
                {
                    tagCheckBox.Checked = true;
                }
                if ((searchInValue & SearchIn.Title) == SearchIn.Title && Settings.Instance.OfficeApplication == OfficeApplication.PowerPoint)
                {
                    titleCheckBox.Checked = true;
                }
                if ((searchInValue & SearchIn.Content) == SearchIn.Content)
                {
                    contentCheckBox.Checked = true;
                }
            }
        }

        /// <summary>
        /// Always starts from SearchIn.Name, so Name is part of every result, matching the
        /// always-checked, disabled name box. For example, description and tag checked give
        /// Name|Description|Tag. Checked is read no matter whether a box is visible, so hidden
        /// boxes still add their flags.
        /// </summary>
        private SearchIn GetSearchInValue(bool inDescription, bool inTitle, bool inContent, bool inTag)
        {
            SearchIn output = SearchIn.Name;

            if (inDescription)
            {
                output |= SearchIn.Description;
            }
            if (inTitle)
            {
                output |= SearchIn.Title;
            }
            if (inContent)
            {
                output |= SearchIn.Content;
            }
            if (inTag)
            {
                output |= SearchIn.Tag;
            }
            return output;
        }
         
        /// <summary>
        /// Must run before the user interacts with the control and before HeightChange or
        /// SaveChanges are used. _shoppertype is assigned first because LoadImageOptions reads the
        /// visibility properties, which throw while it is Undefined.
        /// </summary>
        public void LoadOptions(ShopperType shopperType)
        {
            _shoppertype = shopperType;

            suppressEvents = true;
            // Passes one layout routine each for PowerPoint, Word and images, and null for the two
            // remaining slots. The layout runs before LoadSearchIn, so LoadSearchIn can add checks
            // on top of the defaults it sets.
            AppropriateAction.ApplyAppropriateAction(
                Settings.Instance.OfficeApplication, 
                shopperType, 
                () => LoadPowerPointOptions(),
                () => LoadWordOptions(),
                () => LoadImageOptions(),
                null,
                null);
            SetControlTexts();
            
            LoadSearchRack(rankComboBox);
            LoadSearchMatch(matchComboBox);

            matchCaseCheckBox.Checked = SearchUserSettings.Instance.MatchCase;
            globalSearchCheckBox.Checked = SearchUserSettings.Instance.SearchGlobal;

            LoadSearchIn(searchInDescriptionCheckBox, searchInTitleCheckBox, searchInContentCheckBox, searchInTagCheckBox, SearchUserSettings.Instance.SearchIn);

            // The indexer throws KeyNotFoundException if the stored Rank or Match has no display
            // string. Setting SelectedItem here fires SelectedIndexChanged, which suppressEvents
            // still blocks.
            rankComboBox.SelectedItem = rankLanguage[SearchUserSettings.Instance.Rank];
            matchComboBox.SelectedItem = matchLanguage[SearchUserSettings.Instance.Match];

            // Turned off only after every control is filled. From here on, user edits go straight
            // to SearchUserSettings.
            suppressEvents = false;

            // Replaces the 330 by 224 size set in InitializeComponent once the options are loaded.
            this.Size = new System.Drawing.Size(332, 128);
        }

        
        /// <summary>
        /// Moves the title box onto the name box's spot, since in the designer the title and tag
        /// boxes share one location. The title box stays checked and disabled, and the tag box is
        /// hidden and unchecked.
        /// </summary>
        private void LoadPowerPointOptions()
        {
            searchInNameCheckBox.Visible = false;
            searchInTitleCheckBox.Location = searchInNameCheckBox.Location;
            searchInTitleCheckBox.Visible = true;
            searchInTitleCheckBox.Checked = true;
            searchInTitleCheckBox.Enabled = false;
            searchInTagCheckBox.Visible = false;
            searchInTagCheckBox.Checked = false;
        }

        /// <summary>
        /// Shows the name box and hides the title and tag boxes. The tag box is also unchecked so
        /// it adds no Tag flag.
        /// </summary>
        private void LoadWordOptions()
        {
            searchInNameCheckBox.Visible = true;
            searchInTitleCheckBox.Visible = false;
            searchInTagCheckBox.Visible = false;
            searchInTagCheckBox.Checked = false;
        }

        /// <summary>
        /// Keeps only the name box, checked and disabled, plus the tag box. The tag box is shown
        /// and checked only when image metadata is enabled. The advanced group, the match case box
        /// and its help icon, and whether the tag box can be edited then follow the shopper type
        /// through the properties below.
        /// </summary>
        private void LoadImageOptions()
        {
            searchInNameCheckBox.Visible = true;
            searchInNameCheckBox.Checked = true;
            searchInNameCheckBox.Enabled = false;
            searchInTitleCheckBox.Visible = false;
            searchInDescriptionCheckBox.Visible = false;
            searchInContentCheckBox.Visible = false;
            var hasMetadata = ShopperType.Image.GetEnabledImageMetadata();
            searchInTagCheckBox.Visible = hasMetadata;
            searchInTagCheckBox.Checked = hasMetadata;
            advancedGroupBox.Visible = IsAdvancedOptionsVisible;
            matchCaseCheckBox.Visible = IsMatchCaseVisible;
            matchCaseHelpPic.Visible = IsMatchCaseVisible;
            searchInTagCheckBox.Enabled = IsSearchInTagEnabled;
        }

        /// <summary>
        /// True unless the shopper type's SearchAdvancedOptionsHide says to hide the group. Throws
        /// ArgumentException before LoadOptions has set a type.
        /// </summary>
        private bool IsAdvancedOptionsVisible
        {
            get
            {
                if (_shoppertype == ShopperType.Undefined)
                {
                    throw new ArgumentException("Set shopper type before use.", "_shoppertype");
                }

                return !_shoppertype.SearchAdvancedOptionsHide();
            }
        }

        /// <summary>
        /// True unless SearchMatchCaseHide says to hide the box. Throws under the same rule as
        /// IsAdvancedOptionsVisible.
        /// </summary>
        private bool IsMatchCaseVisible
        {
            get
            {
                if (_shoppertype == ShopperType.Undefined)
                {
                    throw new ArgumentException("Set shopper type before use.", "_shoppertype");
                }

                return !_shoppertype.SearchMatchCaseHide();
            }
        }

        /// <summary>
        /// True unless SearchInTagDisable says to disable the box. Throws under the same rule as
        /// IsAdvancedOptionsVisible.
        /// </summary>
        private bool IsSearchInTagEnabled
        {
            get
            {
                if (_shoppertype == ShopperType.Undefined)
                {
                    throw new ArgumentException("Set shopper type before use.", "_shoppertype");
                }

                return !_shoppertype.SearchInTagDisable();
            }
        }

        /// <summary>
        /// Returns by how much the height shrinks when advanced options are hidden.
        /// </summary>
        public int HeightChange
        {
            // Reads IsAdvancedOptionsVisible, so it throws until LoadOptions has run. With the
            // designer height it returns 69 when the advanced group is hidden and 0 when it is
            // shown.
            get
            {
                if (!IsAdvancedOptionsVisible)
                {
                    return advancedGroupBox.Size.Height;
                }

                return 0;
            }
        }

        /// <summary>
        /// Returns the first key whose text equals value. If no entry matches, FirstOrDefault
        /// yields the default pair, and default(TKey) is returned. This also happens when value is
        /// null, which is the case when a combo box has no selection.
        /// </summary>
        private TKey GetKeyByValue<TKey>(IDictionary<TKey, string> dictionary, string value)
        {
            KeyValuePair<TKey, string> pair = dictionary.FirstOrDefault(x => x.Value.Equals(value));
            return (pair.Equals(default(KeyValuePair<TKey, string>))) ? default(TKey) : pair.Key;
        }

        /// <summary>
        /// Takes the general settings unchanged from UserSettings.Instance and the search settings
        /// from the controls. The object is applied through SetGlobalSettings before it is written
        /// to the UserPreferencesXml file. The rank and match selections go through GetKeyByValue,
        /// so an empty selection falls back to the enum's default value.
        /// </summary>
        public void SaveChanges(ShopperType shopperType)
        {
            var userPrefs = new Models.UserPreferences
            {
                InsertType = UserSettings.Instance.InsertType,
                ImageInsertTypeLinked = UserSettings.Instance.ImageInsertTypeLinked,
                KeepSourceFormating = UserSettings.Instance.KeepSourceFormating,
                AutoCropView = UserSettings.Instance.AutoCropView,
                ThemeColor = UserSettings.Instance.ThemeColor,
                Zoom = UserSettings.Instance.Zoom,
                ShowPath = UserSettings.Instance.ShowPath,
                DefaultRepositoryItem = UserSettings.Instance.DefaultRepository,
                DefaultImageRepositoryItem = UserSettings.Instance.DefaultImageRepository,
                ImageToolsRoundingValue = UserSettings.Instance.ImageToolsRoundCornersSize,
                ShowThumbnails = UserSettings.Instance.ShowThumbnails,
                ShowImageThumbnails = UserSettings.Instance.ShowImageThumbnails,
                ShowDetails = UserSettings.Instance.ShowDetails,
                ShowImageDetails = UserSettings.Instance.ShowImageDetails,
                MetaTemplateLocation = UserSettings.Instance.MetaTemplateLocation,
                MultipagePageSize = UserSettings.Instance.MultipagePageSize,
                MatchCase = matchCaseCheckBox.Checked,
                SearchGlobal = globalSearchCheckBox.Checked,
                Rank = GetKeyByValue(rankLanguage, (string)rankComboBox.SelectedItem),
                Match = GetKeyByValue(matchLanguage, (string)matchComboBox.SelectedItem),
                MergePrefferedPath = UserSettings.Instance.MergePrefferedPath            
            };

            if (shopperType != ShopperType.Image || shopperType != ShopperType.TextContent)
            {
                userPrefs.SearchIn = GetSearchInValue();
            }

            SettingsExtension.SetGlobalSettings(userPrefs);
            ObjectXMLSerializer.Save(userPrefs, ShopperTypeExtensions.UserPreferencesXml);
        }

        /// <summary>
        /// Uses the current Checked state of the four optional boxes; Name is always added by the
        /// overload it calls.
        /// </summary>
        private SearchIn GetSearchInValue()
        {
            return GetSearchInValue(searchInDescriptionCheckBox.Checked, searchInTitleCheckBox.Checked, searchInContentCheckBox.Checked, searchInTagCheckBox.Checked);
        }

        #region...private void searchInDescriptionCheckBox_CheckedChanged(object sender, EventArgs e)...
        /// <summary>
        /// Like the other SearchIn handlers, it rebuilds the whole flag set from all boxes rather
        /// than toggling one flag, so the stored value always matches what is on screen.
        /// </summary>
        private void searchInDescriptionCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (suppressEvents) return;

            SearchUserSettings.Instance.SearchIn = GetSearchInValue();
        }
        #endregion

        #region...private void searchInTitleCheckBox_CheckedChanged(object sender, EventArgs e)...
        private void searchInTitleCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (suppressEvents) return;

            SearchUserSettings.Instance.SearchIn = GetSearchInValue();
        }
        #endregion

        #region...private void searchInContentCheckBox_CheckedChanged(object sender, EventArgs e)...
        private void searchInContentCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (suppressEvents) return;

            SearchUserSettings.Instance.SearchIn = GetSearchInValue();
        }
        #endregion

        #region...private void globalSearchCheckBox_CheckedChanged(object sender, EventArgs e)...
        /// <summary>
        /// Copies the box state straight into the shared settings, so the change takes effect
        /// before SaveChanges is called.
        /// </summary>
        private void globalSearchCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (suppressEvents) return;

            SearchUserSettings.Instance.SearchGlobal = globalSearchCheckBox.Checked;
        }
        #endregion

        #region...private void matchCaseCheckBox_CheckedChanged(object sender, EventArgs e)...
        private void matchCaseCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (suppressEvents) return;

            SearchUserSettings.Instance.MatchCase = matchCaseCheckBox.Checked;
        }
        #endregion

        #region...private void rankComboBox_SelectedIndexChanged(object sender, EventArgs e)...
        /// <summary>
        /// Turns the selected display string back into a Rank. An unmatched string stores the
        /// default Rank.
        /// </summary>
        private void rankComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (suppressEvents) return;

            SearchUserSettings.Instance.Rank = GetKeyByValue(rankLanguage, (string)rankComboBox.SelectedItem);
        }
        #endregion

        #region...private void matchComboBox_SelectedIndexChanged(object sender, EventArgs e)...
        /// <summary>
        /// Turns the selected display string back into a Match, with the same fallback as the rank
        /// handler.
        /// </summary>
        private void matchComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (suppressEvents) return;

            SearchUserSettings.Instance.Match = GetKeyByValue(matchLanguage, (string)matchComboBox.SelectedItem);
        }
        #endregion

        #region...private void searchInTagCheckBox_CheckedChanged(object sender, EventArgs e)...
        private void searchInTagCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (suppressEvents) return;

            SearchUserSettings.Instance.SearchIn = GetSearchInValue();
        }
        #endregion

        /// <summary>
        /// Disposes components, and with it the tooltip, only when called from Dispose rather than
        /// from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region...private void InitializeComponent()...
        /// <summary>
        /// Places the three group boxes in rows of a one-column table, each row 75 pixels high. The
        /// name box starts checked and disabled, and the title and tag boxes share one position,
        /// which the layout routines resolve by hiding or moving them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.advancedGroupBox = new System.Windows.Forms.GroupBox();
            this.rankComboBox = new System.Windows.Forms.ComboBox();
            this.matchComboBox = new System.Windows.Forms.ComboBox();
            this.matchHelpPic = new System.Windows.Forms.PictureBox();
            this.rankHelpPic = new System.Windows.Forms.PictureBox();
            this.termsLbl = new System.Windows.Forms.Label();
            this.matchLbl = new System.Windows.Forms.Label();
            this.searchInGroupBox = new System.Windows.Forms.GroupBox();
            this.searchInTagCheckBox = new System.Windows.Forms.CheckBox();
            this.searchInTitleCheckBox = new System.Windows.Forms.CheckBox();
            this.searchInHelpPic = new System.Windows.Forms.PictureBox();
            this.searchInContentCheckBox = new System.Windows.Forms.CheckBox();
            this.searchInDescriptionCheckBox = new System.Windows.Forms.CheckBox();
            this.searchInNameCheckBox = new System.Windows.Forms.CheckBox();
            this.locationGroupBox = new System.Windows.Forms.GroupBox();
            this.matchCaseHelpPic = new System.Windows.Forms.PictureBox();
            this.globalHelpPic = new System.Windows.Forms.PictureBox();
            this.matchCaseCheckBox = new System.Windows.Forms.CheckBox();
            this.globalSearchCheckBox = new System.Windows.Forms.CheckBox();
            this.searchOptionsTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.advancedGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.matchHelpPic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rankHelpPic)).BeginInit();
            this.searchInGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.searchInHelpPic)).BeginInit();
            this.locationGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.matchCaseHelpPic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.globalHelpPic)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.advancedGroupBox, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.searchInGroupBox, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.locationGroupBox, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 75F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 75F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 75F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(330, 224);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // advancedGroupBox
            // 
            this.advancedGroupBox.Controls.Add(this.rankComboBox);
            this.advancedGroupBox.Controls.Add(this.matchComboBox);
            this.advancedGroupBox.Controls.Add(this.matchHelpPic);
            this.advancedGroupBox.Controls.Add(this.rankHelpPic);
            this.advancedGroupBox.Controls.Add(this.termsLbl);
            this.advancedGroupBox.Controls.Add(this.matchLbl);
            this.advancedGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.advancedGroupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.advancedGroupBox.ForeColor = System.Drawing.Color.RoyalBlue;
            this.advancedGroupBox.Location = new System.Drawing.Point(3, 153);
            this.advancedGroupBox.Name = "advancedGroupBox";
            this.advancedGroupBox.Padding = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.advancedGroupBox.Size = new System.Drawing.Size(324, 69);
            this.advancedGroupBox.TabIndex = 3;
            this.advancedGroupBox.TabStop = false;
            this.advancedGroupBox.Text = "Advanced options";
            // 
            // rankComboBox
            // 
            this.rankComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rankComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.rankComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rankComboBox.FormattingEnabled = true;
            this.rankComboBox.Location = new System.Drawing.Point(109, 15);
            this.rankComboBox.Name = "rankComboBox";
            this.rankComboBox.Size = new System.Drawing.Size(193, 21);
            this.rankComboBox.TabIndex = 6;
            this.rankComboBox.SelectedIndexChanged += new System.EventHandler(this.rankComboBox_SelectedIndexChanged);
            // 
            // matchComboBox
            // 
            this.matchComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.matchComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.matchComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.matchComboBox.FormattingEnabled = true;
            this.matchComboBox.Location = new System.Drawing.Point(109, 42);
            this.matchComboBox.Name = "matchComboBox";
            this.matchComboBox.Size = new System.Drawing.Size(193, 21);
            this.matchComboBox.TabIndex = 8;
            this.matchComboBox.SelectedIndexChanged += new System.EventHandler(this.matchComboBox_SelectedIndexChanged);
            // 
            // matchHelpPic
            // 
            this.matchHelpPic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.matchHelpPic.Image = global::BRINENOR.EngineComponents.Preferences.Properties.Resources.help;
            this.matchHelpPic.Location = new System.Drawing.Point(305, 44);
            this.matchHelpPic.Name = "matchHelpPic";
            this.matchHelpPic.Size = new System.Drawing.Size(16, 16);
            this.matchHelpPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.matchHelpPic.TabIndex = 11;
            this.matchHelpPic.TabStop = false;
            // 
            // rankHelpPic
            // 
            this.rankHelpPic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rankHelpPic.Image = global::BRINENOR.EngineComponents.Preferences.Properties.Resources.help;
            this.rankHelpPic.Location = new System.Drawing.Point(305, 18);
            this.rankHelpPic.Name = "rankHelpPic";
            this.rankHelpPic.Size = new System.Drawing.Size(16, 16);
            this.rankHelpPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.rankHelpPic.TabIndex = 10;
            this.rankHelpPic.TabStop = false;
            // 
            // termsLbl
            // 
            this.termsLbl.AutoEllipsis = true;
            this.termsLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.termsLbl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.termsLbl.Location = new System.Drawing.Point(6, 18);
            this.termsLbl.Margin = new System.Windows.Forms.Padding(0);
            this.termsLbl.MinimumSize = new System.Drawing.Size(95, 0);
            this.termsLbl.Name = "termsLbl";
            this.termsLbl.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.termsLbl.Size = new System.Drawing.Size(95, 16);
            this.termsLbl.TabIndex = 7;
            this.termsLbl.Text = "Terms priority";
            this.searchOptionsTooltip.SetToolTip(this.termsLbl, "Terms priority");
            // 
            // matchLbl
            // 
            this.matchLbl.AutoEllipsis = true;
            this.matchLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.matchLbl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.matchLbl.Location = new System.Drawing.Point(6, 44);
            this.matchLbl.Margin = new System.Windows.Forms.Padding(0);
            this.matchLbl.MinimumSize = new System.Drawing.Size(95, 0);
            this.matchLbl.Name = "matchLbl";
            this.matchLbl.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.matchLbl.Size = new System.Drawing.Size(95, 16);
            this.matchLbl.TabIndex = 12;
            this.matchLbl.Text = "Match terms";
            this.searchOptionsTooltip.SetToolTip(this.matchLbl, "Match terms");
            // 
            // searchInGroupBox
            // 
            this.searchInGroupBox.AutoSize = true;
            this.searchInGroupBox.Controls.Add(this.searchInTagCheckBox);
            this.searchInGroupBox.Controls.Add(this.searchInTitleCheckBox);
            this.searchInGroupBox.Controls.Add(this.searchInHelpPic);
            this.searchInGroupBox.Controls.Add(this.searchInContentCheckBox);
            this.searchInGroupBox.Controls.Add(this.searchInDescriptionCheckBox);
            this.searchInGroupBox.Controls.Add(this.searchInNameCheckBox);
            this.searchInGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.searchInGroupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.searchInGroupBox.ForeColor = System.Drawing.Color.RoyalBlue;
            this.searchInGroupBox.Location = new System.Drawing.Point(3, 3);
            this.searchInGroupBox.Name = "searchInGroupBox";
            this.searchInGroupBox.Padding = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.searchInGroupBox.Size = new System.Drawing.Size(324, 69);
            this.searchInGroupBox.TabIndex = 1;
            this.searchInGroupBox.TabStop = false;
            this.searchInGroupBox.Text = "Search in";
            // 
            // searchInTagCheckBox
            // 
            this.searchInTagCheckBox.AutoSize = true;
            this.searchInTagCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.searchInTagCheckBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.searchInTagCheckBox.Location = new System.Drawing.Point(141, 23);
            this.searchInTagCheckBox.Name = "searchInTagCheckBox";
            this.searchInTagCheckBox.Size = new System.Drawing.Size(57, 17);
            this.searchInTagCheckBox.TabIndex = 5;
            this.searchInTagCheckBox.Text = "S.. tag";
            this.searchInTagCheckBox.UseVisualStyleBackColor = true;
            this.searchInTagCheckBox.CheckedChanged += new System.EventHandler(this.searchInTagCheckBox_CheckedChanged);
            // 
            // searchInTitleCheckBox
            // 
            this.searchInTitleCheckBox.AutoSize = true;
            this.searchInTitleCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.searchInTitleCheckBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.searchInTitleCheckBox.Location = new System.Drawing.Point(141, 23);
            this.searchInTitleCheckBox.Name = "searchInTitleCheckBox";
            this.searchInTitleCheckBox.Size = new System.Drawing.Size(90, 17);
            this.searchInTitleCheckBox.TabIndex = 4;
            this.searchInTitleCheckBox.Text = "Search in title";
            this.searchInTitleCheckBox.UseVisualStyleBackColor = true;
            this.searchInTitleCheckBox.CheckedChanged += new System.EventHandler(this.searchInTitleCheckBox_CheckedChanged);
            // 
            // searchInHelpPic
            // 
            this.searchInHelpPic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.searchInHelpPic.Image = global::BRINENOR.EngineComponents.Preferences.Properties.Resources.help;
            this.searchInHelpPic.Location = new System.Drawing.Point(305, 0);
            this.searchInHelpPic.Name = "searchInHelpPic";
            this.searchInHelpPic.Size = new System.Drawing.Size(16, 16);
            this.searchInHelpPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.searchInHelpPic.TabIndex = 3;
            this.searchInHelpPic.TabStop = false;
            // 
            // searchInContentCheckBox
            // 
            this.searchInContentCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.searchInContentCheckBox.AutoEllipsis = true;
            this.searchInContentCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.searchInContentCheckBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.searchInContentCheckBox.Location = new System.Drawing.Point(141, 44);
            this.searchInContentCheckBox.Name = "searchInContentCheckBox";
            this.searchInContentCheckBox.Size = new System.Drawing.Size(182, 17);
            this.searchInContentCheckBox.TabIndex = 2;
            this.searchInContentCheckBox.Text = "Search in content";
            this.searchInContentCheckBox.UseVisualStyleBackColor = true;
            this.searchInContentCheckBox.CheckedChanged += new System.EventHandler(this.searchInContentCheckBox_CheckedChanged);
            // 
            // searchInDescriptionCheckBox
            // 
            this.searchInDescriptionCheckBox.AutoSize = true;
            this.searchInDescriptionCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.searchInDescriptionCheckBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.searchInDescriptionCheckBox.Location = new System.Drawing.Point(9, 44);
            this.searchInDescriptionCheckBox.Name = "searchInDescriptionCheckBox";
            this.searchInDescriptionCheckBox.Size = new System.Drawing.Size(125, 17);
            this.searchInDescriptionCheckBox.TabIndex = 1;
            this.searchInDescriptionCheckBox.Text = "Search in description";
            this.searchInDescriptionCheckBox.UseVisualStyleBackColor = true;
            this.searchInDescriptionCheckBox.CheckedChanged += new System.EventHandler(this.searchInDescriptionCheckBox_CheckedChanged);
            // 
            // searchInNameCheckBox
            // 
            this.searchInNameCheckBox.AutoSize = true;
            this.searchInNameCheckBox.Checked = true;
            this.searchInNameCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.searchInNameCheckBox.Enabled = false;
            this.searchInNameCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.searchInNameCheckBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.searchInNameCheckBox.Location = new System.Drawing.Point(9, 23);
            this.searchInNameCheckBox.Name = "searchInNameCheckBox";
            this.searchInNameCheckBox.Size = new System.Drawing.Size(100, 17);
            this.searchInNameCheckBox.TabIndex = 0;
            this.searchInNameCheckBox.Text = "Search in name";
            this.searchInNameCheckBox.UseVisualStyleBackColor = true;
            // 
            // locationGroupBox
            // 
            this.locationGroupBox.Controls.Add(this.matchCaseHelpPic);
            this.locationGroupBox.Controls.Add(this.globalHelpPic);
            this.locationGroupBox.Controls.Add(this.matchCaseCheckBox);
            this.locationGroupBox.Controls.Add(this.globalSearchCheckBox);
            this.locationGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.locationGroupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.locationGroupBox.ForeColor = System.Drawing.Color.RoyalBlue;
            this.locationGroupBox.Location = new System.Drawing.Point(3, 78);
            this.locationGroupBox.Name = "locationGroupBox";
            this.locationGroupBox.Padding = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.locationGroupBox.Size = new System.Drawing.Size(324, 69);
            this.locationGroupBox.TabIndex = 2;
            this.locationGroupBox.TabStop = false;
            this.locationGroupBox.Text = "Repository and match case";
            // 
            // matchCaseHelpPic
            // 
            this.matchCaseHelpPic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.matchCaseHelpPic.Image = global::BRINENOR.EngineComponents.Preferences.Properties.Resources.help;
            this.matchCaseHelpPic.Location = new System.Drawing.Point(305, 47);
            this.matchCaseHelpPic.Name = "matchCaseHelpPic";
            this.matchCaseHelpPic.Size = new System.Drawing.Size(16, 16);
            this.matchCaseHelpPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.matchCaseHelpPic.TabIndex = 5;
            this.matchCaseHelpPic.TabStop = false;
            // 
            // globalHelpPic
            // 
            this.globalHelpPic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.globalHelpPic.Image = global::BRINENOR.EngineComponents.Preferences.Properties.Resources.help;
            this.globalHelpPic.Location = new System.Drawing.Point(305, 23);
            this.globalHelpPic.Name = "globalHelpPic";
            this.globalHelpPic.Size = new System.Drawing.Size(16, 16);
            this.globalHelpPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.globalHelpPic.TabIndex = 4;
            this.globalHelpPic.TabStop = false;
            // 
            // matchCaseCheckBox
            // 
            this.matchCaseCheckBox.AutoSize = true;
            this.matchCaseCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.matchCaseCheckBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.matchCaseCheckBox.Location = new System.Drawing.Point(9, 44);
            this.matchCaseCheckBox.Name = "matchCaseCheckBox";
            this.matchCaseCheckBox.Size = new System.Drawing.Size(82, 17);
            this.matchCaseCheckBox.TabIndex = 2;
            this.matchCaseCheckBox.Text = "Match case";
            this.matchCaseCheckBox.UseVisualStyleBackColor = true;
            this.matchCaseCheckBox.CheckedChanged += new System.EventHandler(this.matchCaseCheckBox_CheckedChanged);
            // 
            // globalSearchCheckBox
            // 
            this.globalSearchCheckBox.AutoSize = true;
            this.globalSearchCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.globalSearchCheckBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.globalSearchCheckBox.Location = new System.Drawing.Point(9, 23);
            this.globalSearchCheckBox.Name = "globalSearchCheckBox";
            this.globalSearchCheckBox.Size = new System.Drawing.Size(140, 17);
            this.globalSearchCheckBox.TabIndex = 1;
            this.globalSearchCheckBox.Text = "Search in all repositories";
            this.globalSearchCheckBox.UseVisualStyleBackColor = true;
            this.globalSearchCheckBox.CheckedChanged += new System.EventHandler(this.globalSearchCheckBox_CheckedChanged);
            // 
            // SearchOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SearchOptions";
            this.Size = new System.Drawing.Size(330, 224);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.advancedGroupBox.ResumeLayout(false);
            this.advancedGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.matchHelpPic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rankHelpPic)).EndInit();
            this.searchInGroupBox.ResumeLayout(false);
            this.searchInGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.searchInHelpPic)).EndInit();
            this.locationGroupBox.ResumeLayout(false);
            this.locationGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.matchCaseHelpPic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.globalHelpPic)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
