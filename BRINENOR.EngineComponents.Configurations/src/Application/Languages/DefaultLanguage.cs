/*
 * Builds the table of built-in interface texts, keyed by string identifiers, that every lookup in
 * Language falls back to last. The constructor creates the dictionary and fills it through
 * Initialize. LoadDefaultLanguage then hands that same dictionary to Language.LoadDefault, which
 * runs on each call of Language.LoadLanguage and so builds a new table each time.
 * Language.CurrentLanguage searches the loaded language files first and this table last, so a text
 * here is shown only when no loaded file defines its key. Language.CreateLanguageFile writes every
 * entry of this table out as Key/Value attributes, so the table also acts as the template for a
 * complete language file.
 */
using System.Collections.Generic;
namespace BRINENOR.EngineComponents.Configurations.Application.Languages
{
    /// <summary>
    /// Represents the default language 
    /// </summary>
    public class DefaultLanguage
    {
        #region Fields

        /// <summary>
        /// Maps each text key to its default text. It is created with the default string comparer,
        /// which is ordinal and case-sensitive. A lookup for "cmdialogs_error" therefore misses
        /// "CMDialogs_Error". Language.GetHierarchyValue then moves on to the next table, and once
        /// every table misses it returns null.
        /// </summary>
        Dictionary<string, string> defaultLanguage;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes an instance the DefaultLanguage class
        /// </summary>
        public DefaultLanguage()
        {
            // The dictionary must exist before Initialize runs, because every Add call inside
            // Initialize writes into this field. If the two lines were swapped, the first Add
            // would throw a NullReferenceException.
            defaultLanguage = new Dictionary<string, string>();
            // Dictionary.Add throws an ArgumentException when a key is already present. A key
            // added twice in Initialize therefore makes this constructor throw.
            // Language.LoadDefault and Language.LoadLanguage do not catch that exception, so the
            // whole language load would fail.
            Initialize();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the default language texts.
        /// </summary>
        public Dictionary<string, string> LoadDefaultLanguage()
        {
            // Returns the field itself rather than a copy. Language keeps this reference in its
            // static defaultLanguage field, so any change a caller makes to the returned
            // dictionary changes the fallback texts for every later lookup.
            return defaultLanguage;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs exactly once per instance, from the constructor. The order of the Add calls has no
        /// effect on lookups, and the grouping comments are only for reading. A key defined here
        /// and also in a loaded language file is overridden for that key alone; every key the file
        /// lacks still resolves to the text here.
        /// </summary>
        private void Initialize()
        {
            // Dialogs and logs
            defaultLanguage.Add("DBDialogs_NoActiveDocument", "There is no active document open.\nPlease open one before adding content.");
            // The "\n" sequences are line breaks inside the message, so it is displayed on two
            // lines. Because a space comes before the break, the first line ends in a trailing
            // space.
            defaultLanguage.Add("SSDialogs_NoActivePresentation", "There is no active power point presentation open. \nIn order to complete this action an active presentation is needed.");

            // Context Menu
            defaultLanguage.Add("CMErrorSearchConditions", "Search text must be at least 2 characters long!");

           // User Interface

            defaultLanguage.Add("DBButtonAllFilesTooltip", "Display all documents from this section");
            // Tooltips that differ only by key prefix are separate entries. CurrentLanguage uses
            // the requested key exactly as given, so each prefixed variant has to exist on its own
            // for its lookup to find a text.
            defaultLanguage.Add("ISButtonAllFilesTooltip", "Display all images from this section");
            // Same wording pattern as the two entries above, under its own prefix. Editing this
            // text leaves the other two unchanged.
            defaultLanguage.Add("SSButtonAllFilesTooltip", "Display all slides from this section");
            defaultLanguage.Add("CMGroupBoxPathText", "Search");
            defaultLanguage.Add("CMCheckBoxPathText", "Display path to origin in search results");
            defaultLanguage.Add("CMGroupBoxDefaultRepositoryText", "Default repository");

            // Image Shopper

            defaultLanguage.Add("ISShapeInvalid", "Shape is not image.");
            // This text and the one above it are distinct messages under the same prefix. A loaded
            // language file may override either one independently.
            defaultLanguage.Add("ISNoShape", "No shape selected.");

            // Theme Colors
            defaultLanguage.Add("CMThemeColors", "Theme colors");
            defaultLanguage.Add("CMStandardColors", "Standard colors");
            // The value ends in two dots exactly as written. A language file that overrides this
            // key replaces the whole text.
            defaultLanguage.Add("CMMoreColors", "More colors..");

            // Title
            defaultLanguage.Add("SSTitle", "SlideShopper");
            defaultLanguage.Add("DBTitle", "DocumentBuilder");
            // The three title entries hold display names only. Lookups still go by the key, so
            // renaming a title here does not change which key callers must ask for.
            defaultLanguage.Add("ISTitle", "ImageShopper");

            // Objects
            defaultLanguage.Add("SSObjects", "slides");
            defaultLanguage.Add("DBObjects", "documents");
            // These texts are lowercase plural nouns, unlike the capitalised titles above. Lookups
            // return them exactly as stored, so no casing is applied to them here.
            defaultLanguage.Add("ISObjects", "images");

            // Metadata default properties
            defaultLanguage.Add("CMDefaultDescription", "");
            // Supplies the fallback title text, stored under its own key.
            defaultLanguage.Add("CMDefaultTitle", "No title");

            // Settings dialog

            defaultLanguage.Add("CMSettingsDialog_Title", "Settings");
            // Version label for the settings dialog. The about-dialog version label further down
            // is a separate key with the same text, and each can be changed on its own.
            defaultLanguage.Add("CMSettingsDialog_Version", "Version");
            defaultLanguage.Add("CMSettingsDialog_PreviewTabTitle", "Preview options");
            defaultLanguage.Add("CMSettingsDialog_DoubleClickGroup", "Double click behavior");

            defaultLanguage.Add("SSSettingsDialog_KeepSourceFormatting", "Keep source formatting");
            // Holds exactly the same text as the entry above. The keys are independent, so
            // changing one entry's wording does not update the other.
            defaultLanguage.Add("SSSettingsDialog_KeepSourceFormattingDescription", "Keep source formatting");
            defaultLanguage.Add("SSSettingsDialog_UseDestinationTheme", "Use destination theme");

            defaultLanguage.Add("DBSettingsDialog_InsertLinked", "Insert linked content");
            defaultLanguage.Add("DBSettingsDialog_InsertUnlinked", "Insert unlinked content");
            // Tree-view and preview labels for the settings dialog continue here under the shared
            // prefix.
            defaultLanguage.Add("CMSettingsDialog_PreviewSize", "Default preview size");
            defaultLanguage.Add("CMSettingsDialog_ThemeGroup", "Theme");
            defaultLanguage.Add("CMSettingsDialog_ThemeColor", "Tree theme color");

            defaultLanguage.Add("CMSettingsDialog_ApplyButton", "Apply");
            // A cancel label also exists under the CMDialogs prefix further down. The two keys are
            // independent, so each must be edited on its own.
            defaultLanguage.Add("CMSettingsDialog_CancelButton", "Cancel");

            defaultLanguage.Add("CMSettings_FormattingTitle", "Insert formated slides");
            // The quotes inside the text are escaped with \" so that they appear in the message.
            // The embedded "\n" breaks fix where the long explanation wraps; a translation in a
            // language file has to place its own breaks, because the file's value replaces this
            // text whole.
            defaultLanguage.Add("CMSettings_FormattingMessage", "Determine the behavoir when double click on a preview item.\nIf \"Keep source formated\" is selected the slides\nare inserted or replaced with the formating from the source presentation.\nIf \"Use destination theme\" is selected the slides\nare inserted or replaces with the current theme.");

            defaultLanguage.Add("CMSettings_PreviewTitle", "Images preview size");
            defaultLanguage.Add("CMSettings_PreviewMessage", "Sets the default size of the images preview.");

            defaultLanguage.Add("SSSettings_LinkTitle", "Insert slides as linked or unlinked");
            // A four-line help message whose lines are joined by "\n". Its title partner is the
            // entry above it, and the two form a title-and-message pair.
            defaultLanguage.Add("SSSettings_LinkMessage", "Set how the slides should be inserted or replaces.\nIf the link option is set, when the slides are\ninserted or replaces, a link to the source presentation is\npreserved for future updates.");

            defaultLanguage.Add("DBSettings_LinkTitle", "Insert content as linked or unlinked");
            // Uses the same title-and-message key pattern as the entries above, under its own
            // prefix. A lookup for the CMSettings_LinkMessage form would not find this text.
            defaultLanguage.Add("DBSettings_LinkMessage", "Determine the behavoir when double click on a preview item.\nIf unlinked the content is inserted as plain text.\nIf linked the content is linked with the source document\nfor following document updates.");

            defaultLanguage.Add("CMSettings_ThemeTitle", "Theme color");
            // This closes the settings title-and-message pairs; each pair is stored as two
            // separate keys, one ending in Title and one ending in Message.
            defaultLanguage.Add("CMSettings_ThemeMessage", "Sets the theme color that appears in the tree view.");



            //Image Insert default settings
            defaultLanguage.Add("ISSettings_RoundCornersTitle", "Default corners rounding size");
            defaultLanguage.Add("ISSettings_RoundCornersMessage", "Represents the value of image corners rounding.");
            defaultLanguage.Add("ISSettings_AutoCropTitle", "Default auto crop");
            // The message is split over two lines with "\n".
            defaultLanguage.Add("ISSettings_AutoCropMessage", "Specifies if the crop feature should be\nautomatically activated when inserting an image.");

            //Read metadata settings
            defaultLanguage.Add("ISSettings_ReadMetadata", "Read metadata");
            defaultLanguage.Add("ISSettings_ReadMetadataDescription", "Enable extended metadata");
            defaultLanguage.Add("ISSettings_ReadMetadataTitle", "Read metadata");
            // Four metadata keys follow; two of them, the plain label and the Title key, hold
            // identical text but are stored separately.
            defaultLanguage.Add("ISSettings_ReadMetadataMessage", "Enable reading images extended metadata");


            // Search Path

            defaultLanguage.Add("CMSettings_PathTitle", "Search results paths");
            // Help text for the search-path option. Its checkbox label is stored under
            // CMCheckBoxPathText near the top of Initialize.
            defaultLanguage.Add("CMSettings_PathMessage", "Display the path to the repository for each item in search results.");


            // Default Repository
            defaultLanguage.Add("CMSettings_DefaultRepositoryTitle", "Set default repository");
            // Help text for the default-repository option. Its group label is stored under
            // CMGroupBoxDefaultRepositoryText near the top of Initialize.
            defaultLanguage.Add("CMSettings_DefaultRepositoryMessage", "Set the default repository to be loaded when the shopper starts.");


            // Settings Search

            defaultLanguage.Add("CMSettingsSearch_SearchInGroup", "Search in");
            defaultLanguage.Add("CMSettingsSearch_SearchInName", "Search in name");
            defaultLanguage.Add("CMSettingsSearch_SearchInTitle", "Search in title");
            defaultLanguage.Add("CMSettingsSearch_SearchInDescription", "Search in description");
            defaultLanguage.Add("CMSettingsSearch_SearchInTag", "Search in tag");
            defaultLanguage.Add("CMSettingsSearch_SearchInContent", "Search in content");
            // The trailing spaces after this statement are outside the string literal, so they do
            // not change the stored text.
            defaultLanguage.Add("CMSettingsSearch_RepositoryGroup", "Repository and match case");            
            defaultLanguage.Add("CMSettingsSearch_SearchLocation", "Search in all repositories");
            defaultLanguage.Add("CMSettingsSearch_MatchCase", "Match case");
            defaultLanguage.Add("CMSettingsSearch_AdvancedGroup", "Advanced options");
            defaultLanguage.Add("CMSettingsSearch_TermsLabel", "Terms priority");
            defaultLanguage.Add("CMSettingsSearch_MatchTerms", "Match terms");
            defaultLanguage.Add("CMSettingsSearch_RankDefault", "Default");
            defaultLanguage.Add("CMSettingsSearch_RankFirst", "First");
            defaultLanguage.Add("CMSettingsSearch_MatchBoth", "Both");
            defaultLanguage.Add("CMSettingsSearch_MatchFull", "Full");
            // The entries ending in Default, First, Both, Full and Individual are single-word
            // labels. The longer help message further down refers to these same option names, so
            // renaming one here may leave that help text out of step.
            defaultLanguage.Add("CMSettingsSearch_MatchIndividual", "Individual");

			
			// Settings Search Titles and Messages
			
			defaultLanguage.Add("CMSettings_SearchInTitle", "Search parts");
			// Indented with tabs rather than spaces, which has no effect on the stored values.
			// This key differs from CMSettingsSearch_SearchInTitle only by its prefix segment, and
			// the two are separate entries.
			defaultLanguage.Add("CMSettings_SearchInMessage", "Define which document parts to search in.\nThe name is default and cannot be changed.\nYou can specify more than one option.");
			defaultLanguage.Add("CMSettings_SearchLocationTitle", "Search location");
			defaultLanguage.Add("CMSettings_SearchLocationMessage", "Specify if the search should be executed on\nall repositories or just the current repository.");
			defaultLanguage.Add("CMSettings_MatchCaseTitle", "Match case");
			defaultLanguage.Add("CMSettings_MatchCaseMessage", "Determine if the values should be compared\npreserving the capital letters.");
			defaultLanguage.Add("CMSettings_RankTitle", "Terms priority");	
			// The longest message in the table, with every line break written as "\n". The example
			// in it reorders the three words "office version windows" to show the ordering rule.
			// Any language file that overrides this key must carry its own line breaks.
			defaultLanguage.Add("CMSettings_RankMessage", "Define if the search values should be prioritized\nbased on their importance.\nThe Default option specifies that all search terms\nare equal as importance and they will be displayed\nin the order of their appearance.\nThe First option specifies that the first terms\n have bigger priority and the items are displayed\nin the order if their importance.\ne.g: 'office version windows' specifies that 'office'\n has bigger priority that 'version', and 'version'\n that 'windows'. If you like to display first\nthe results for windows, then place it first in the line\nas 'windows office version'.");
			defaultLanguage.Add("CMSettings_MatchTitle", "Match options");
			// Help text for the match options, whose button labels are the Full, Individual and
			// Both entries above.
			defaultLanguage.Add("CMSettings_MatchMessage", "Specifies how to match the given terms,\nas a whole sentence, or each term individual or both.\nIn case of both the whole sentence is prioritized.");
			
			
			// Settings Insert Group

            defaultLanguage.Add("CMSettings_InsertGroup", "Link options");

            defaultLanguage.Add("CMSettings_Linked", "Insert linked slides");
            // These two texts name slides, yet their keys use the CM prefix rather than SS.
            // Lookups go purely by key, so the prefix does not limit where they can be used.
            defaultLanguage.Add("CMSettings_Unlinked", "Insert unlinked slides");

            // Dialogs

            defaultLanguage.Add("CMDialogs_ContentExists", "Content already exists.\nReplace content?");
            defaultLanguage.Add("CMDialogs_ContentDelete", "Document does not exist anymore.\nDo you want to unlink the content?");
            // Contains one composite-format placeholder, {0}. If the text is passed to
            // string.Format, at least one argument is needed; fewer arguments throw a
            // FormatException.
            defaultLanguage.Add("CMDialogs_SlideUnlinked", "Source for slide \"{0}\" does not exist.\nDo you want to unlink the slide?");
            // Uses placeholders {0} to {3}, so formatting it with string.Format needs four
            // arguments. A language file overriding this key must keep all four indices, because
            // its text is used instead of this one.
            defaultLanguage.Add("SSDialogs_MissingSourcePresentation", "Presentation \"{0}\" could not be found. \n\nIt is possible it was moved, renamed or deleted. If you want:\n- to delete the slide choose {1},\n- to unlink the content choose {2} \n- to take no action choose {3}.");
            // Has the same four-placeholder layout as the missing-presentation message above. Only
            // the opening sentence differs.
            defaultLanguage.Add("SSDialogs_MissingSourceSlide", "Source for slide \"{0}\" could not be found. \n\nIt is possible it was deleted. If you want:\n- to delete the slide choose {1},\n- to unlink the content choose {2} \n- to take no action choose {3}.");
            defaultLanguage.Add("DBDialogs_UpdateAvailable", "New updates are available.\nUpdate document now?\n\nDocument can be updated at any time.");
            defaultLanguage.Add("SSDialogs_UpdateAvailable", "New updates are available.\nUpdate presentation now?\n\nPresentation can be updated at any time.");
            defaultLanguage.Add("CMDialogs_UpdateAssociate", "The current content is no longer\nassociated with a document.");
            defaultLanguage.Add("CMDialogs_UpdateCompleted", "Update completed.");
            defaultLanguage.Add("CMDialogs_UpdateNone", "Content is up to date.");
            defaultLanguage.Add("CMDialogs_UpdateControlNone", "Document has nothing to update any more.");
            // Has one {0} placeholder, and so does the insert variant on the next line. Both must
            // receive an argument if formatted.
            defaultLanguage.Add("CMDialogs_UpdateControlLocked", "The content {0} could not be updated properly.\nIt may occure if one or more content controls are locked.\nThe operation cound not continue.");
            defaultLanguage.Add("CMDialogs_InsertControlLocked", "The content {0} could not be inserted properly.\nIt may occure if one or more content controls are locked.\nThe operation cound not continue.");
            defaultLanguage.Add("CMDialogs_ControlNotAvailable", "The control is not available, please reinsert the content!");
            defaultLanguage.Add("CMDialogs_RepositoryNull", "Repository does not exists.\nPlease sync or restart the application.");

            // Holds one {0} placeholder inside escaped quotes. The two following entries repeat
            // the same pattern with their own prefix and noun.
            defaultLanguage.Add("DBDialogs_SyncErrorFormat", "Document \"{0}\" does not exist anymore.\nWould you like to synchronize content now?");
            defaultLanguage.Add("SSDialogs_SyncErrorFormat", "Presentation \"{0}\" does not exist anymore.\nWould you like to synchronize content now?");
            defaultLanguage.Add("ISDialogs_SyncErrorFormat", "Image \"{0}\" does not exist anymore.\nWould you like to synchronize content now?");
            defaultLanguage.Add("CMDialogs_LoadXmlError", "Unable to load tree view from file");

            // The {0} placeholder here is wrapped in single quotes rather than escaped double
            // quotes.
            defaultLanguage.Add("CMDialogs_FileCorrupt", "Document '{0}' could not be opened. Check if it's in use or the file could be corrupt.");
            // Unlike the messages around it, this value has no placeholder and ends on the word
            // "for", so the text after it is not part of this entry.
            defaultLanguage.Add("CMDialogs_ThumbnailNull", "Cannot create thumbnail for");

            defaultLanguage.Add("CMDialogs_NoInternetAccess", "The ImageShopper content cannot be opened - network access is required. Please connect to the internet and try again");

            // Dialog Titles

            defaultLanguage.Add("CMDialogs_Information", "Information");
            defaultLanguage.Add("CMDialogs_Error", "Error");
            defaultLanguage.Add("CMDialogs_Warning", "Warning");
            // The four dialog title texts each stand under their own key. Overriding one in a
            // language file leaves the others at these values.
            defaultLanguage.Add("CMDialogs_Confirm", "Confirm");

            // Buttons
            defaultLanguage.Add("CMDialogs_OkButton", "Ok");
            defaultLanguage.Add("CMDialogs_CancelButton", "Cancel");
            defaultLanguage.Add("CMDialogs_YesButton", "Yes");
            // These button labels are separate from the CMSettingsDialog and CMUpdateDialog button
            // keys, even where the text matches.
            defaultLanguage.Add("CMDialogs_NoButton", "No");


            // Selected Content

            defaultLanguage.Add("CMDialogs_NoSlides", "No slides selected");
            defaultLanguage.Add("CMDialogs_NoDocuments", "No documents selected");
            defaultLanguage.Add("CMDialogs_NoImages", "No images selected");
            // Only the single-item cases carry the count "1" inside the text. The multiple-item
            // entries below hold just the trailing words, with no number and no placeholder.
            defaultLanguage.Add("CMDialogs_OneSlide", "1 slide selected");
            defaultLanguage.Add("CMDialogs_OneDocument", "1 document selected");
            defaultLanguage.Add("CMDialogs_MultipleSlides", "slides selected");
            // There is no "one image" or "multiple images" entry in this group, so lookups for
            // such keys find nothing in this table.
            defaultLanguage.Add("CMDialogs_MultipleOneDocuments", "documents selected");

            // Paste Image Dialogs
            defaultLanguage.Add("CMDialogs_ClipboardNotImage", "The Clipboard does not contain an image.");
            // This message and the one above it are two different clipboard cases, each stored as
            // its own key.
            defaultLanguage.Add("CMDialogs_ClipboardEmpty", "The Clipboard is empty.");

            // Preview
            defaultLanguage.Add("CMPreview_LinkToSource", "Link to source");
            defaultLanguage.Add("CMPreview_AutoCrop", "Auto Crop");
            defaultLanguage.Add("CMPreview_AutoCropDescription", "Auto load Crop view");
            // Holds the same text as SSSettingsDialog_KeepSourceFormatting, but under a separate
            // key.
            defaultLanguage.Add("CMPreview_KeepFormatting", "Keep source formatting");
            defaultLanguage.Add("CMPreview_CropToolTip", "Activate Crop View");
            defaultLanguage.Add("CMPreview_InsertSlideToolTip", "Insert slides");
            defaultLanguage.Add("CMPreview_ReplaceSlideToolTip", "Replace slides");
            defaultLanguage.Add("ISPreview_InsertImageToolTip", "Insert image");
            defaultLanguage.Add("ISPreview_ReplaceImageToolTip", "Replace image");
            defaultLanguage.Add("CMPreview_InsertLinkedToolTip", "Insert linked content");
            defaultLanguage.Add("CMPreview_InsertUnlinkedToolTip", "Insert unlinked content");
            defaultLanguage.Add("CMPreview_SelectAllToolTip", "Select all");
            // Preview tooltip keys mix the CM and IS prefixes; the image insert and replace
            // tooltips exist only under IS.
            defaultLanguage.Add("CMPreview_UnselectAllToolTip", "Unselect all");


            // User Interface
            defaultLanguage.Add("CMUserInterface_RepositoryHint", "Repository name");
            defaultLanguage.Add("CMUserInterface_SearchHint", "Search");
            defaultLanguage.Add("CMUserInterface_Loading", "Loading");
            // Short labels without punctuation.
            defaultLanguage.Add("CMUserInterface_PleaseWait", "Please wait");


            // Update Content Dialog

            defaultLanguage.Add("DBUpdateDialog_Text", "Source content was modified.\nUpdate the content?");
            // Uses the same two-line "\n" layout as the document variant above, with its own key.
            defaultLanguage.Add("SSUpdateDialog_Text", "Source slide was modified.\nUpdate slide?");
            defaultLanguage.Add("CMUpdateDialog_UpdateButton", "Update");
            defaultLanguage.Add("CMUpdateDialog_YesToAllButton", "Yes to all");
            defaultLanguage.Add("CMUpdateDialog_NoToAllButton", "No to all");
            defaultLanguage.Add("CMUpdateDialog_UnlinkButton", "Unlink");
            // Five button labels for the update dialog, all stored under the CMUpdateDialog
            // prefix.
            defaultLanguage.Add("CMUpdateDialog_SkipButton", "Skip");

            defaultLanguage.Add("SSUpdateDialog_KeepSource", "Keep source formatting");
            // These repeat the wording of the settings-dialog formatting options, but as separate
            // keys.
            defaultLanguage.Add("SSUpdateDialog_UseTheme", "Use destination theme");

            // Check For Updates Dialog

            defaultLanguage.Add("CMUpdateDialog_btnDelete", "Delete");
            // Kept under the CMUpdateDialog prefix even though its group comment names a different
            // dialog; lookups use the key exactly as written.
            defaultLanguage.Add("CMUpdateDialog_btnDeleteAll", "Delete All");

            // About dialog

            defaultLanguage.Add("DBAbout_Title", "About Brightleaf Document Builder Suite");
            defaultLanguage.Add("SSAbout_Title", "About Brightleaf Presentation Engine Suite");
            defaultLanguage.Add("CMAbout_ProductName", "Brightleaf Brand Management Tools Suite for Microsoft Office");
            // Version label for the about dialog, separate from CMSettingsDialog_Version.
            defaultLanguage.Add("CMAbout_Version", "Version");
            defaultLanguage.Add("CMAbout_CopyRight", "Copyright © 2012 Brightleaf. All rights reserved.");
            defaultLanguage.Add("CMAbout_WebPage", "www.brightleaf.example");
            // A single long line with no "\n" breaks, unlike most of the longer messages in this
            // table.
            defaultLanguage.Add("CMAbout_Description", "Warning: This computer program is protected by copyright law and international treaties. Unauthorized reproduction or distribution of this, or any portion of it may result in severe civil and criminal penalties and will be prosecuted to the maximum extend.");

            // Navigation

            defaultLanguage.Add("SSNavigation_CopyMenuItem", "Copy content to active presentation");
            defaultLanguage.Add("DBNavigation_CopyMenuItem", "Copy content to active document");
            defaultLanguage.Add("SSNavigation_OpenAsCopyMenuItem", "Open a copy of this presentation");
            // These four menu texts come in pairs that differ by prefix and by the noun they name.
            defaultLanguage.Add("DBNavigation_OpenAsCopyMenuItem", "Open a copy of this document");

            // Repository

            defaultLanguage.Add("CMNavigation_RepositoryExists", "Repository already exists.");
            defaultLanguage.Add("CMNavigation_RepositoryInvalid", "Invalid repository.");
            defaultLanguage.Add("CMNavigation_RepositoryAddFailed", "Failed to add repository.");
            defaultLanguage.Add("CMNavigation_RepositoryNone", "You need to provide a name for the repository!");
            defaultLanguage.Add("CMNavigation_RepositoryPredefined", "Predefined repositories can not be deleted.");
            // The six repository messages are all plain text, without placeholders.
            defaultLanguage.Add("CMNavigation_RepositoryDeleteFailed", "Failed to delete repository.");

            // Search

            defaultLanguage.Add("SSNavigation_SlidesNotFound", "No slides");
            defaultLanguage.Add("DBNavigation_DocumentsNotFound", "No documents");
            defaultLanguage.Add("ISNavigation_ImagesNotFound", "No images");
            // This value holds only the middle of a sentence and contains no placeholder, so its
            // search terms are not part of this entry.
            defaultLanguage.Add("CMNavigation_SearchNotFound", "were found for terms:");

            // Navigation Control
            defaultLanguage.Add("CMNavigation_SettingsBtn", "Settings");
            defaultLanguage.Add("CMNavigation_CheckUpdatesBtn", "Check for updates");
            defaultLanguage.Add("CMNavigation_MergeBtn", "Merge");
            defaultLanguage.Add("CMNavigation_RevertOriginalBtn", "Revert to original");
            defaultLanguage.Add("CMNavigation_RepositoryGroup", "Manage custom repositories");
            defaultLanguage.Add("CMNavigation_DefaultRepository", "No repository");
            defaultLanguage.Add("CMNavigation_RepositoryAddBtn", "Add");
            defaultLanguage.Add("CMNavigation_RepositoryDeleteBtn", "Delete");
            defaultLanguage.Add("CMNavigation_RepositoryPanelName", "Repositories options");
            defaultLanguage.Add("CMNavigation_SearchPanelName", "Search options");
            defaultLanguage.Add("CMNavigation_FitWindowToolTip", "Fit to window");
            // Navigation button and tooltip labels, all under the CMNavigation prefix except the
            // last one, which uses SS.
            defaultLanguage.Add("SSNavigation_ViewSlidesMenuItem", "View slides in presentation");

            // Image Shopper sidebar
            defaultLanguage.Add("CMNavigation_ImageToolsPanelName", "Image tools");
            defaultLanguage.Add("CMNavigation_Fill", "Fill");
            defaultLanguage.Add("CMNavigation_Fit", "Fit");
            defaultLanguage.Add("CMNavigation_BrowseForImage", "Insert image");
            defaultLanguage.Add("CMNavigation_Paste", "Paste");
            defaultLanguage.Add("CMNavigation_RoundCorners", "Round corners");
            defaultLanguage.Add("CMNavigation_Reset", "Reset");
            defaultLanguage.Add("CMNavigation_Compress", "Compress");
            // The two round-corner entries are separate keys, one for the label and one for its
            // size.
            defaultLanguage.Add("CMNavigation_RoundCornersSize", "Round corners size");

            // Navigation Header
            defaultLanguage.Add("CMNavigation_ShowThumbnails", "Thumbnails");
            defaultLanguage.Add("CMNavigation_ShowDetails", "Details");
            defaultLanguage.Add("CMNavigation_Thumbnail_On", "ON");
            // Written in uppercase exactly as stored; lookups return them unchanged.
            defaultLanguage.Add("CMNavigation_Thumbnail_Off", "OFF");


            // Tags
            defaultLanguage.Add("SSNotification_TagFound", "This slide contains tags. Search button to find relevant slides.");
            defaultLanguage.Add("ISNotification_TagFound", "This shape contains tags. Search button to find relevant images.");
            defaultLanguage.Add("DBNotification_TagFound", "This field contains tags. Search button to find relevant content.");
            defaultLanguage.Add("CCNotification_TagFound", "This control contains tags. Search button to find relevant content.");
            // Four tag notices, one per prefix, followed by a shared option label.
            defaultLanguage.Add("CMNotification_TagDontShowAgain", "Don't show again for this session");

            // Manager Dialog
            defaultLanguage.Add("CMManager_TagEmptyError", "Tag cannot be empty");
            defaultLanguage.Add("CMManager_TagShortError", "Tag has to be at least two characters");
            defaultLanguage.Add("CMManager_TagExistsError", "Tag already exists");
            // The text states the allowed characters; nothing in this class checks tags against
            // that rule.
            defaultLanguage.Add("CMManager_TagRules", "Only letters, numbers and _(underscore) are allowed");
            defaultLanguage.Add("CMManager_Title", "Manage tags");

            // Convert Results Dialog
            defaultLanguage.Add("CMConvertResults_Title", "Convert Results");
            // Has one {0} placeholder for the count, and the "(s)" suffix stays in the text
            // whatever the value is.
            defaultLanguage.Add("CMConvertResults_Found", "Found {0} presentation(s)");
            defaultLanguage.Add("CMConvertResults_Succeeded", "Succeeded");
            defaultLanguage.Add("CMConvertResults_Skipped", "Skipped");
            defaultLanguage.Add("CMConvertResults_Failed", "Failed");
            defaultLanguage.Add("CMConvertResults_Final", "Marked as final");
            defaultLanguage.Add("CMConvertResults_Total", "Total presentations");
            // Plain labels for the results dialog, with no placeholders.
            defaultLanguage.Add("CMConvertResults_Close", "Close");

            // Context Menu
            defaultLanguage.Add("CMContextMenu_DBSearch", "Search in DocumentBuilder by");
            defaultLanguage.Add("CMContextMenu_SSSearch", "Search in SlideShopper by");
            defaultLanguage.Add("CMContextMenu_ISSearch", "Search in ImageShopper by");
            defaultLanguage.Add("CMContextMenu_DBManage", "Manage field tags");
            defaultLanguage.Add("CMContextMenu_CCManage", "Manage control tags");
            defaultLanguage.Add("CMContextMenu_SSManage", "Manage slide tags");
            defaultLanguage.Add("CMContextMenu_ISManage", "Manage shape tags");
            // Search and manage menu texts come one per prefix, followed by a shared "All tags"
            // label.
            defaultLanguage.Add("CMContextMenu_AllTags", "All tags");

            //Meta tags and content
            defaultLanguage.Add("CMContextMenu_MetaTag", "Meta tag");
            defaultLanguage.Add("CMContextMenu_MetaTagPaste", "Paste");
            defaultLanguage.Add("CMContextMenu_MetaTagCopy", "Copy");
            defaultLanguage.Add("CMContextMenu_MetaTagCut", "Cut");
            defaultLanguage.Add("CMContextMenu_MetaTagExistsWarning", "This slide already has a tag.\nAre you sure you want to overwrite it?");
            defaultLanguage.Add("CMContextMenu_MetaTagNotCopyed", "Meta tag not copyed to clipboard");
            defaultLanguage.Add("CMContextMenu_MetaTagInvalid", "Copyed text is not a meta tag");
            // Takes two placeholders, {0} and {1}. The next entry takes four, {0} to {3}, so the
            // two keys need different argument counts when formatted.
            defaultLanguage.Add("CMContextMenu_MetaTagDuplicateFormat1", "Slides {0} and {1} have duplicate meta tag");
            // Each slide appears as one placeholder followed by a second placeholder in
            // parentheses, which gives four indices in total.
            defaultLanguage.Add("CMContextMenu_MetaTagDuplicateFormat2", "Slides {0}({1}) and {2}({3}) have duplicate meta tag");
            defaultLanguage.Add("CMContextMenu_MetaPresentationInvalid", "No meta tags found in this presentation.");
            defaultLanguage.Add("CMContextMenu_MetaMasterContent", "Master Content");
            // The only entry under the SSMasterContent prefix; it is a two-line question split by
            // "\n".
            defaultLanguage.Add("SSMasterContent_BlankSlideNotFound", "Some meta slides were not found.\nDelete the blank slides?");

            //Folder Browser dialog description
            defaultLanguage.Add("CMNavigation_BrowserDescription", "Select a folder as the root of the custom repository that you wish to add.");

            // Round corners settings
            defaultLanguage.Add("ISRoundCorners_ShapeNotRoundable", "Current shape has no round corners. If the shape is a rectangle, please apply rounding first!");

            //Slide Sync Dialog

            defaultLanguage.Add("SSHandleDialog_DeleteOption", "Delete");
            // Option labels for the sync dialog, stored under the SSHandleDialog prefix.
            defaultLanguage.Add("SSHandleDialog_UnlinkOption", "Unlink");


            //When something goes wrong during Merge

            defaultLanguage.Add("MERGE_FileNotFound", "[ This file was NOT found: {0} ]");
            // Each merge message wraps its {0} placeholder in square brackets that are part of the
            // stored text.
            defaultLanguage.Add("MERGE_XMLInvalid", "[ This XML file is invalid: {0} ]");
            defaultLanguage.Add("MERGE_FileFoundDuplicate", "[ This file was found duplicated: {0} ]");
            // The last entry added to the table. It has two placeholders, {0} for the element and
            // {1} for the data source, both inside brackets.
            defaultLanguage.Add("MERGE_LookupElementNotFoundInDataSource", "The element [{0}] was not found in data source [{1}]");

        }


        #endregion
    }
}
