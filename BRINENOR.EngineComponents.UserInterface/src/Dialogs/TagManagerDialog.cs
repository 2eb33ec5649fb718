/*
 * Lets the user build a list of tags by typing a name and confirming it with the button or the
 * Enter key. Each name is checked before it is accepted: it must not be empty, must have at least
 * two characters, and must not already be in the list. Every accepted tag is added to the shared
 * list and shown as a TagControl row in the flow panel. Those rows report edits and deletions back
 * through ManageTag, and the handler keeps the list in step. Tags exposes the same list object, so
 * callers read the result after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using BRINENOR.EngineComponents.UserInterface.Controls;
using BRINENOR.EngineComponents.UserInterface.Delegates;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Application.Languages;


namespace BRINENOR.EngineComponents.UserInterface.Dialogs
{
    public partial class TagManagerDialog : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Read from the panel once, in the constructor, so every tag row gets that same width even
        /// if the form is resized later.
        /// </summary>
        private int tagControlWidth;
        /// <summary>
        /// This list object is handed to each TagControl and returned by Tags, so all of them see
        /// the same additions and removals.
        /// </summary>
        private List<Tag> tagsList;

        public TagManagerDialog()
        {
            DevExpress.Skins.SkinManager.EnableFormSkins();
            DevExpress.LookAndFeel.LookAndFeelHelper.ForceDefaultLookAndFeelChanged();
            InitializeComponent();
            tagsList = new List<Tag>();
            // A negative padding moves the error icon onto the right end of the text box instead
            // of placing it beside the box.
            errorTagProvider.SetIconPadding(addNewTagTextBox, -20);
            tagControlWidth = flowLayoutPanel1.Width;
            ToolTip toolTip = new ToolTip()
            {
                Active = true,
                ToolTipIcon = ToolTipIcon.Info,
                ToolTipTitle = Language.CurrentLanguage(ShopperType.UserInterface, "CMManager_Title")
            };
            toolTip.SetToolTip(tagPictureBox, Language.CurrentLanguage(ShopperType.UserInterface, "CMManager_TagRules"));
            this.Text = Language.CurrentLanguage(ShopperType.UserInterface, "CMManager_Title");
			// If the button's right edge comes within 20 pixels of the form's width, the text box
			// is narrowed and the button is moved in after it; with a 344-pixel panel the box
			// becomes 254 wide and the button moves to x = 284.
			if (addNewTagBtn.Location.X + addNewTagBtn.Size.Width >= this.Width - 20)
            {
                addNewTagTextBox.Width = flowLayoutPanel1.Width - 90;
                addNewTagBtn.Location = new Point(addNewTagTextBox.Width + 30, addNewTagBtn.Location.Y);
            }
        }

        public TagManagerDialog(List<Tag> tagsList, TagType tagType) : this()
        {
            this.TagType = tagType;

            // With null, the empty list created by this() is kept; otherwise the caller's own list
            // is adopted and edited in place, not copied.
            if (tagsList != null)
            {
                this.tagsList = tagsList;
                foreach (Tag tag in this.tagsList)
                {
                    this.AddTagControl(tag.Name, tag.IsMandatory, tagControlWidth);
                }
            }
        }

        public TagType TagType
        {
            get;
            set;
        }

        public List<Tag> Tags
        {
            get
            {
                return tagsList;
            }
        }

        /// <summary>
        /// The checks run in order (empty, shorter than 2, duplicate), and only the first failure
        /// is shown on the text box.
        /// </summary>
        private void addNewTagBtn_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(addNewTagTextBox.Text))
            {
                errorTagProvider.SetError(addNewTagTextBox, Language.CurrentLanguage(ShopperType.UserInterface, "CMManager_TagEmptyError"));
            }
            else if (addNewTagTextBox.Text.Length < 2)
            {
                errorTagProvider.SetError(addNewTagTextBox, Language.CurrentLanguage(ShopperType.UserInterface, "CMManager_TagShortError"));
            }
            else
            {
                // Clears any earlier error before the duplicate check, which may set a new one.
                errorTagProvider.SetError(addNewTagTextBox, string.Empty);
            
                Tag tag = new Tag(addNewTagTextBox.Text);

                // Duplicates are found by Tag's own equality, not by comparing object references.
                if (tagsList.Contains(tag))
                {
                    errorTagProvider.SetError(addNewTagTextBox, Language.CurrentLanguage(ShopperType.UserInterface, "CMManager_TagExistsError"));
                }
                else
                {
                    tagsList.Add(tag);
                    this.AddTagControl(addNewTagTextBox.Text, false, tagControlWidth);
                    // Clearing the box after a successful add lets the next tag be typed right
                    // away.
                    addNewTagTextBox.Text = string.Empty;
                }
            }
        }

        private void AddTagControl(string tag, bool isMandatory, int width)
        {
            TagControl tagControl = new TagControl(tag, isMandatory, tagsList);
            tagControl.Width = width;
            tagControl.ManageTag += new ManageTagHandler(this.tagControl_ManageTag);
            flowLayoutPanel1.Controls.Add(tagControl);
        }

        /// <summary>
        /// Edit removes the old name through a new Tag, which relies on Tag equality, and appends
        /// the new name, so an edited tag moves to the end of the list; Delete removes both the
        /// list entry and the sending row.
        /// </summary>
        private void tagControl_ManageTag(object sender, TagEventArgs eventArgs)
        {
            switch (eventArgs.Action)
            {
                case TagAction.Edit:
                    Tag tag = new Tag(eventArgs.Tag);
                    tagsList.Remove(new Tag(eventArgs.OldTag));
                    tagsList.Add(tag);
                    break;
                case TagAction.Delete:
                    tagsList.Remove(new Tag(eventArgs.Tag));
                    flowLayoutPanel1.Controls.Remove((TagControl)sender);
                    break;
            }
        }

        /// <summary>
        /// Enter goes through the same validation as a click on the button.
        /// </summary>
        private void addNewTagTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                addNewTagBtn_Click(sender, EventArgs.Empty);
            }
        }
    }
}
