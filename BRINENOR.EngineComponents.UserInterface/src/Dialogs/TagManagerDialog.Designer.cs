namespace BRINENOR.EngineComponents.UserInterface.Dialogs
{
    partial class TagManagerDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TagManagerDialog));
            this.addNewTagTextBox = new DevExpress.XtraEditors.TextEdit();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.errorTagProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.tagPictureBox = new System.Windows.Forms.PictureBox();
            this.addNewTagBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.addNewTagTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorTagProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tagPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // addNewTagTextBox
            // 
            this.addNewTagTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.addNewTagTextBox.Location = new System.Drawing.Point(22, 12);
            this.addNewTagTextBox.Margin = new System.Windows.Forms.Padding(0);
            this.addNewTagTextBox.Name = "addNewTagTextBox";
            this.addNewTagTextBox.Properties.LookAndFeel.SkinName = "Metropolis";
            this.addNewTagTextBox.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.addNewTagTextBox.Properties.Mask.BeepOnError = true;
            this.addNewTagTextBox.Properties.Mask.EditMask = "\\w+";
            this.addNewTagTextBox.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.addNewTagTextBox.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.addNewTagTextBox.Properties.NullValuePrompt = "Add new tag";
            this.addNewTagTextBox.Size = new System.Drawing.Size(281, 20);
            this.addNewTagTextBox.TabIndex = 0;
            this.addNewTagTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.addNewTagTextBox_KeyUp);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 40);
            this.flowLayoutPanel1.MinimumSize = new System.Drawing.Size(344, 12);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(344, 12);
            this.flowLayoutPanel1.TabIndex = 1;
            // 
            // errorTagProvider
            // 
            this.errorTagProvider.ContainerControl = this;
            this.errorTagProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("errorTagProvider.Icon")));
            // 
            // tagPictureBox
            // 
            this.tagPictureBox.Image = global::BRINENOR.EngineComponents.UserInterface.Properties.Resources.ic_tag;
            this.tagPictureBox.Location = new System.Drawing.Point(0, 14);
            this.tagPictureBox.Name = "tagPictureBox";
            this.tagPictureBox.Size = new System.Drawing.Size(16, 16);
            this.tagPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.tagPictureBox.TabIndex = 8;
            this.tagPictureBox.TabStop = false;
            // 
            // addNewTagBtn
            // 
            this.addNewTagBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.addNewTagBtn.BackColor = System.Drawing.Color.Transparent;
            this.addNewTagBtn.FlatAppearance.BorderSize = 0;
            this.addNewTagBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.addNewTagBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.addNewTagBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.addNewTagBtn.Image = global::BRINENOR.EngineComponents.UserInterface.Properties.Resources.ic_checkmark;
            this.addNewTagBtn.Location = new System.Drawing.Point(310, 8);
            this.addNewTagBtn.Name = "addNewTagBtn";
            this.addNewTagBtn.Size = new System.Drawing.Size(26, 26);
            this.addNewTagBtn.TabIndex = 7;
            this.addNewTagBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.addNewTagBtn.UseVisualStyleBackColor = false;
            this.addNewTagBtn.Click += new System.EventHandler(this.addNewTagBtn_Click);
            //
            // TagManagerDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(344, 52);
            this.Controls.Add(this.tagPictureBox);
            this.Controls.Add(this.addNewTagBtn);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.addNewTagTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.LookAndFeel.SkinName = "Metropolis";
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(350, 80);
            this.Name = "TagManagerDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Manage tags";
            ((System.ComponentModel.ISupportInitialize)(this.addNewTagTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorTagProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tagPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private DevExpress.XtraEditors.TextEdit addNewTagTextBox;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button addNewTagBtn;
        private System.Windows.Forms.PictureBox tagPictureBox;
        private System.Windows.Forms.ErrorProvider errorTagProvider;
    }
}
