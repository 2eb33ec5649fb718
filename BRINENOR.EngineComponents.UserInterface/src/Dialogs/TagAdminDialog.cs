/*
 * Lets the user edit a tag string in a skinned dialog and keeps the result in AdminTags. The
 * constructor puts the passed tags in both AdminTags and the text box, so closing the window
 * without saving leaves AdminTags as it was. The save button either stores the trimmed text and
 * closes, or shows an error when the box holds only whitespace.
 */
namespace BRINENOR.EngineComponents.UserInterface.Dialogs {
    using DevExpress.Skins;
    using DevExpress.LookAndFeel;
    using DevExpress.XtraEditors;

    using BRINENOR.EngineComponents.Configurations.Application.Languages;
    using BRINENOR.EngineComponents.Configurations.Enums;

    /// <summary>
    /// Represents a class wich contains the tag administrator user's properties and events.
    /// </summary>
    public partial class TagAdminDialog : XtraForm {
        private string adminTags;

        /// <summary>
        /// Gets the list of SlideTags.
        /// </summary>
        public string AdminTags { get { return adminTags; } private set { adminTags = value; } }

        public TagAdminDialog (string tags) {
            this.InitializeComponent();

            SkinManager.EnableFormSkins();
            LookAndFeelHelper.ForceDefaultLookAndFeelChanged();

            // Moves the error icon 20 pixels in from its default spot beside the text box, so it
            // sits over the box's right end.
            this.errorTagProvider.SetIconPadding(this.tagsTextBox, -20);
            AdminTags = tags;
            this.tagsTextBox.Text = tags;

            this.Text = Language.CurrentLanguage(ShopperType.PowerEditor, "CMManager_Title");     
        }

        private void saveTagsBtn_Click (object sender, System.EventArgs e) {
            if (string.IsNullOrEmpty(this.tagsTextBox.Text.Trim())) {
                this.errorTagProvider.SetError(this.tagsTextBox, Language.CurrentLanguage(ShopperType.PowerEditor, "CMManager_TagEmptyError"));
            }
            else {
                this.AdminTags = this.tagsTextBox.Text.Trim();
                this.Close();
            }
        }
    }
}
