namespace BRINENOR.EngineComponents.UserInterface.Dialogs {
    using BRINENOR.EngineComponents.Configurations.Application.Languages;
    using BRINENOR.EngineComponents.Configurations.Enums;

    partial class TagAdminDialog {
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.TextEdit tagsTextBox;
        private System.Windows.Forms.PictureBox tagPictureBox;
        private System.Windows.Forms.Button saveTagsBtn;
        private System.Windows.Forms.ErrorProvider errorTagProvider;

        protected override void Dispose (bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent () {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TagAdminDialog));
            this.tagsTextBox = new DevExpress.XtraEditors.TextEdit();
            this.tagPictureBox = new System.Windows.Forms.PictureBox();
            this.saveTagsBtn = new System.Windows.Forms.Button();
            this.errorTagProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.tagsTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tagPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorTagProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // tagsTextBox
            // 
            this.tagsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tagsTextBox.Location = new System.Drawing.Point(25, 13);
            this.tagsTextBox.Margin = new System.Windows.Forms.Padding(0);
            this.tagsTextBox.Name = "tagsTextBox";
            this.tagsTextBox.Properties.LookAndFeel.SkinName = "Metropolis";
            this.tagsTextBox.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.tagsTextBox.Properties.NullValuePrompt = "Specify slide tags";
            this.tagsTextBox.Size = new System.Drawing.Size(327, 20);
            this.tagsTextBox.TabIndex = 1;
            // 
            // tagPictureBox
            // 
            this.tagPictureBox.Image = global::BRINENOR.EngineComponents.UserInterface.Properties.Resources.ic_tag;
            this.tagPictureBox.Location = new System.Drawing.Point(1, 15);
            this.tagPictureBox.Name = "tagPictureBox";
            this.tagPictureBox.Size = new System.Drawing.Size(16, 16);
            this.tagPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.tagPictureBox.TabIndex = 9;
            this.tagPictureBox.TabStop = false;
            // 
            // saveTagsBtn
            // 
            this.saveTagsBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.saveTagsBtn.BackColor = System.Drawing.Color.Transparent;
            this.saveTagsBtn.FlatAppearance.BorderSize = 0;
            this.saveTagsBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.saveTagsBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.saveTagsBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.saveTagsBtn.Image = global::BRINENOR.EngineComponents.UserInterface.Properties.Resources.ic_checkmark;
            this.saveTagsBtn.Location = new System.Drawing.Point(360, 9);
            this.saveTagsBtn.Name = "saveTagsBtn";
            this.saveTagsBtn.Size = new System.Drawing.Size(26, 26);
            this.saveTagsBtn.TabIndex = 10;
            this.saveTagsBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.saveTagsBtn.UseVisualStyleBackColor = false;
            this.saveTagsBtn.Click += new System.EventHandler(this.saveTagsBtn_Click);
            // 
            // errorTagProvider
            // 
            this.errorTagProvider.ContainerControl = this;
            this.errorTagProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("errorTagProvider.Icon")));
            // 
            // TagAdminDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(394, 42);
            this.Controls.Add(this.saveTagsBtn);
            this.Controls.Add(this.tagPictureBox);
            this.Controls.Add(this.tagsTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.LookAndFeel.SkinName = "Metropolis";
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 70);
            this.Name = "TagAdminDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Admin tags";
            ((System.ComponentModel.ISupportInitialize)(this.tagsTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tagPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorTagProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
