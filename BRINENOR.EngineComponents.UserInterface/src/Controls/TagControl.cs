/*
 * Shows one tag in a text editor with an edit and a delete button, and turns clicks into ManageTag
 * events. The edit button toggles edit mode; when leaving it, the text is checked for being empty,
 * shorter than two characters, or already in tagsList (unless it still equals oldTag), and any
 * failure shows an error and keeps the editor open. A passing save raises an Edit event with the
 * new and old tag. The delete button cancels an open edit by restoring oldTag, and otherwise
 * raises a Delete event; the control never changes tagsList itself.
 */
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.UserInterface.Delegates;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRINENOR.EngineComponents.UserInterface.Controls
{
    public class TagControl : UserControl
    {
        /// <summary>
        /// True while the text is editable; only a passing edit click or a delete click used as
        /// cancel flips it.
        /// </summary>
        private bool isMandatory;
        private bool isInEditMode;
        /// <summary>
        /// Snapshot of the text taken when edit mode starts, used to restore on cancel, to allow an
        /// unchanged tag past the duplicate check, and sent as OldTag on save.
        /// </summary>
        private string oldTag;

        /// <summary>
        /// Tags checked for duplicates by building a new Tag from the edited text and calling
        /// Contains.
        /// </summary>
        private List<Tag> tagsList;

        /// <summary>
        /// Raised only for a saved edit or a delete; the handler must apply the change.
        /// </summary>
        public event ManageTagHandler ManageTag;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="TagControl"/> class.
        /// </summary>
        public TagControl()
        {
            InitializeComponent();
            //We need to add Icon padding so that the error icon isn't to close to the x.
            this.errorProvider1.SetIconPadding(this.tagEditText, -20);
            isMandatory = false;
            isInEditMode = false;
            // Starts read-only and borderless, matching isInEditMode being false.
            this.tagEditText.Properties.ReadOnly = true;
            this.tagEditText.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        }

        /// <summary>
        /// this() runs first, so the child controls exist before the tag text and button visibility
        /// are set here.
        /// </summary>
        public TagControl(string tag, bool isMandatory, List<Tag> tagsList) : this()
        {
            this.oldTag = tag;
            this.TagValue = tag;
            this.IsMandatory = isMandatory;
            this.tagsList = tagsList;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TagControl"/> is mandatory. Mandatory tags can't be edited / deleted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if mandatory; otherwise, <c>false</c>.
        /// </value>
        public bool IsMandatory
        {
            get
            {
                return isMandatory;
            }
            set
            {
                isMandatory = value;
                // Hiding both buttons leaves a mandatory tag with no way to raise Edit or Delete
                // from this control.
                editTagBtn.Visible = !value;
                deleteTagBtn.Visible = !value;
            }
        }

        /// <summary>
        /// Gets or sets the tag value.
        /// </summary>
        public string TagValue
        {
            get
            {
                return tagEditText.Text;
            }
            set
            {
                tagEditText.Text = value;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:ManageTag" /> event.
        /// </summary>
        /// <param name="eventArgs">The <see cref="BRINENOR.EngineComponents.UserInterface.Delegates.TagEventArgs"/> instance containing the event data.</param>
        protected void OnManageTag(TagEventArgs eventArgs)
        {
            if (this.ManageTag != null)
            {
                ManageTag(this, eventArgs);
            }
        }

        /// <summary>
        /// Handles the Click event of the editTagBtn control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void editTagBtn_Click(object sender, EventArgs e)
        {
            // Each check requires isInEditMode, so a click that enters edit mode always reaches
            // the else branch. Example: in edit mode with text "a", the first test fails, length 1
            // < 2 gives the short error, and the mode stays unchanged.
            if(String.IsNullOrEmpty(tagEditText.Text) && isInEditMode)
            {
                this.errorProvider1.SetError(this.tagEditText, Language.CurrentLanguage(ShopperType.None, "CMManager_TagEmptyError"));
            }
            else if (tagEditText.Text.Length < 2 && isInEditMode)
            {
                this.errorProvider1.SetError(this.tagEditText, Language.CurrentLanguage(ShopperType.None, "CMManager_TagShortError"));
            }
            else if (tagsList.Contains(new Tag(tagEditText.Text)) && isInEditMode && !oldTag.Equals(tagEditText.Text))
            {
                this.errorProvider1.SetError(this.tagEditText, Language.CurrentLanguage(ShopperType.None, "CMManager_TagExistsError"));
            }
            else
            {
                // All checks passed: clear the error, flip the mode, then make read-only state,
                // border and icons follow the new mode.
                this.errorProvider1.SetError(this.tagEditText, String.Empty);
                this.isInEditMode = !this.isInEditMode;
                tagEditText.Properties.ReadOnly = !this.isInEditMode;
                this.tagEditText.Properties.BorderStyle = this.isInEditMode ? DevExpress.XtraEditors.Controls.BorderStyles.Default : DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                // In edit mode the icons show the two buttons acting as confirm and cancel.
                this.editTagBtn.Image = isInEditMode ? Properties.Resources.ic_checkmark : Properties.Resources.ic_edit;
                this.deleteTagBtn.Image = isInEditMode ? Properties.Resources.ic_dismiss : Properties.Resources.ic_trash;
                if(!isInEditMode)//indicated we wanted to save our changes
                {
                    // Sends the new text with the pre-edit snapshot; oldTag is not updated here
                    // and is captured again when the next edit starts.
                    OnManageTag(new TagEventArgs
                    {
                        Action = TagAction.Edit,
                        Tag = tagEditText.Text,
                        OldTag = this.oldTag
                    });
                }
                else
                {
                    // Entering edit mode: snapshot the current text for cancel and for the
                    // duplicate check.
                    oldTag = tagEditText.Text;
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the deleteTagBtn control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void deleteTagBtn_Click(object sender, EventArgs e)
        {
            // Any pending validation error is cleared whether this click cancels or deletes.
            this.errorProvider1.SetError(this.tagEditText, String.Empty);
            if (isInEditMode)//If we're editing, this should serve as cancel. Return to initial state
            {
                isInEditMode = !isInEditMode;
                tagEditText.Properties.ReadOnly = !this.isInEditMode;
                this.tagEditText.Properties.BorderStyle = this.isInEditMode ? DevExpress.XtraEditors.Controls.BorderStyles.Default : DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                this.editTagBtn.Image = isInEditMode ? Properties.Resources.ic_checkmark : Properties.Resources.ic_edit;
                this.deleteTagBtn.Image = isInEditMode ? Properties.Resources.ic_dismiss : Properties.Resources.ic_trash;
                // Cancel discards the typed text by restoring the snapshot taken when editing
                // began.
                this.tagEditText.Text = oldTag;
            }
            else//delete the tag
            {
                // Delete carries only the current text; removal is left to the ManageTag handler.
                OnManageTag(new TagEventArgs
                {
                    Action = TagAction.Delete,
                    Tag = tagEditText.Text
                });
            }
 
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container owns errorProvider1, created with it in
            // InitializeComponent, so disposing it releases the error provider.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TagControl));
            this.tagEditText = new DevExpress.XtraEditors.TextEdit();
            this.editTagBtn = new System.Windows.Forms.Button();
            this.deleteTagBtn = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.tagEditText.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // tagEditText
            // 
            this.tagEditText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tagEditText.Location = new System.Drawing.Point(3, 4);
            this.tagEditText.Name = "tagEditText";
            this.tagEditText.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.White;
            this.tagEditText.Properties.AppearanceReadOnly.BackColor2 = System.Drawing.Color.White;
            this.tagEditText.Properties.AppearanceReadOnly.BorderColor = System.Drawing.Color.White;
            this.tagEditText.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.tagEditText.Properties.AppearanceReadOnly.Options.UseBorderColor = true;
            this.tagEditText.Properties.LookAndFeel.SkinName = "Metropolis";
            this.tagEditText.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.tagEditText.Properties.Mask.EditMask = "\\w+";
            this.tagEditText.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.tagEditText.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.tagEditText.Size = new System.Drawing.Size(224, 20);
            this.tagEditText.TabIndex = 10;
            // 
            // editTagBtn
            // 
            this.editTagBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.editTagBtn.BackColor = System.Drawing.Color.Transparent;
            this.editTagBtn.FlatAppearance.BorderSize = 0;
            this.editTagBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.editTagBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.editTagBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.editTagBtn.Image = Properties.Resources.ic_edit;
            this.editTagBtn.Location = new System.Drawing.Point(233, 1);
            this.editTagBtn.Name = "editTagBtn";
            this.editTagBtn.Size = new System.Drawing.Size(29, 26);
            this.editTagBtn.TabIndex = 9;
            this.editTagBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.editTagBtn.UseVisualStyleBackColor = false;
            this.editTagBtn.Click += new System.EventHandler(this.editTagBtn_Click);
            // 
            // deleteTagBtn
            // 
            this.deleteTagBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.deleteTagBtn.BackColor = System.Drawing.Color.Transparent;
            this.deleteTagBtn.FlatAppearance.BorderSize = 0;
            this.deleteTagBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.deleteTagBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.deleteTagBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.deleteTagBtn.Image = Properties.Resources.ic_trash;
            this.deleteTagBtn.Location = new System.Drawing.Point(268, 1);
            this.deleteTagBtn.Name = "deleteTagBtn";
            this.deleteTagBtn.Size = new System.Drawing.Size(29, 26);
            this.deleteTagBtn.TabIndex = 8;
            this.deleteTagBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.deleteTagBtn.UseVisualStyleBackColor = false;
            this.deleteTagBtn.Click += new System.EventHandler(this.deleteTagBtn_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            this.errorProvider1.Icon = ((System.Drawing.Icon)(resources.GetObject("errorProvider1.Icon")));
            // 
            // TagControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tagEditText);
            this.Controls.Add(this.editTagBtn);
            this.Controls.Add(this.deleteTagBtn);
            this.Name = "TagControl";
            this.Size = new System.Drawing.Size(300, 28);
            ((System.ComponentModel.ISupportInitialize)(this.tagEditText.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button deleteTagBtn;
        private System.Windows.Forms.Button editTagBtn;
        private DevExpress.XtraEditors.TextEdit tagEditText;
        /// <summary>
        /// Shows the validation messages from editTagBtn_Click beside tagEditText; an empty string
        /// clears them.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider1;
    }
}
