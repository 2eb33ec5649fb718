namespace BRINENOR.EngineComponents.UserInterface.Dialogs
{
    partial class TagNotificationDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            this.selfCloseTimer.Enabled = false;
            this.selfCloseTimer.Stop();
            this.selfCloseTimer.Dispose();
            
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer
        private void InitializeComponent()
        {
            this.messageLabel = new DevExpress.XtraEditors.LabelControl();
            this.dontShowCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this.expandBtn = new System.Windows.Forms.Button();
            this.closeBtn = new System.Windows.Forms.Button();
            this.searchByTagBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dontShowCheckBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.messageLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.messageLabel.Appearance.ForeColor = System.Drawing.Color.White;
            this.messageLabel.AutoEllipsis = true;
            this.messageLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.messageLabel.Location = new System.Drawing.Point(88, 5);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(409, 13);
            this.messageLabel.TabIndex = 0;
            this.messageLabel.Text = "tag notification message";
            // 
            // dontShowCheckBox
            // 
            this.dontShowCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dontShowCheckBox.Location = new System.Drawing.Point(86, 20);
            this.dontShowCheckBox.Margin = new System.Windows.Forms.Padding(0);
            this.dontShowCheckBox.Name = "dontShowCheckBox";
            this.dontShowCheckBox.Properties.AllowFocused = false;
            this.dontShowCheckBox.Properties.Appearance.ForeColor = System.Drawing.Color.White;
            this.dontShowCheckBox.Properties.Appearance.Options.UseForeColor = true;
            this.dontShowCheckBox.Properties.AutoHeight = false;
            this.dontShowCheckBox.Properties.Caption = "Don\'t show again";
            this.dontShowCheckBox.Properties.LookAndFeel.SkinName = "Metropolis";
            this.dontShowCheckBox.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.dontShowCheckBox.Size = new System.Drawing.Size(411, 20);
            this.dontShowCheckBox.TabIndex = 1;
            this.dontShowCheckBox.CheckedChanged += new System.EventHandler(this.dontShowCheckBox_CheckedChanged);
            // 
            // expandBtn
            // 
            this.expandBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.expandBtn.BackColor = System.Drawing.Color.Transparent;
            this.expandBtn.FlatAppearance.BorderSize = 0;
            this.expandBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(230)))));
            this.expandBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(184)))), ((int)(((byte)(255)))));
            this.expandBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.expandBtn.Image = global::BRINENOR.EngineComponents.UserInterface.Properties.Resources.ic_arrow_right;
            this.expandBtn.Location = new System.Drawing.Point(68, 12);
            this.expandBtn.Margin = new System.Windows.Forms.Padding(0);
            this.expandBtn.Name = "expandBtn";
            this.expandBtn.Size = new System.Drawing.Size(16, 16);
            this.expandBtn.TabIndex = 9;
            this.expandBtn.UseVisualStyleBackColor = false;
            this.expandBtn.Click += new System.EventHandler(this.expandBtn_Click);
            // 
            // closeBtn
            // 
            this.closeBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.closeBtn.BackColor = System.Drawing.Color.Transparent;
            this.closeBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeBtn.FlatAppearance.BorderSize = 0;
            this.closeBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(230)))));
            this.closeBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(184)))), ((int)(((byte)(255)))));
            this.closeBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.closeBtn.Image = global::BRINENOR.EngineComponents.UserInterface.Properties.Resources.ic_close;
            this.closeBtn.Location = new System.Drawing.Point(38, 5);
            this.closeBtn.Margin = new System.Windows.Forms.Padding(0);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new System.Drawing.Size(30, 30);
            this.closeBtn.TabIndex = 7;
            this.closeBtn.UseVisualStyleBackColor = false;
            this.closeBtn.Click += new System.EventHandler(this.closeBtn_Click);
            // 
            // searchByTagBtn
            // 
            this.searchByTagBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.searchByTagBtn.BackColor = System.Drawing.Color.Transparent;
            this.searchByTagBtn.FlatAppearance.BorderSize = 0;
            this.searchByTagBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(230)))));
            this.searchByTagBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(184)))), ((int)(((byte)(255)))));
            this.searchByTagBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.searchByTagBtn.Image = global::BRINENOR.EngineComponents.UserInterface.Properties.Resources.ic_tag_search;
            this.searchByTagBtn.Location = new System.Drawing.Point(5, 5);
            this.searchByTagBtn.Name = "searchByTagBtn";
            this.searchByTagBtn.Size = new System.Drawing.Size(30, 30);
            this.searchByTagBtn.TabIndex = 6;
            this.searchByTagBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.searchByTagBtn.UseVisualStyleBackColor = false;
            this.searchByTagBtn.Click += new System.EventHandler(this.searchByTagBtn_Click);
            //
            // TagNotificationDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(169)))), ((int)(((byte)(254)))));
            this.ClientSize = new System.Drawing.Size(500, 40);
            this.Controls.Add(this.expandBtn);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.dontShowCheckBox);
            this.Controls.Add(this.closeBtn);
            this.Controls.Add(this.searchByTagBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimumSize = new System.Drawing.Size(0, 40);
            this.Name = "TagNotificationDialog";
            this.Padding = new System.Windows.Forms.Padding(3, 3, 3, 4);
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "NotificationDialog";
            ((System.ComponentModel.ISupportInitialize)(this.dontShowCheckBox.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button searchByTagBtn;
        private DevExpress.XtraEditors.LabelControl messageLabel;
        private System.Windows.Forms.Button closeBtn;
        private DevExpress.XtraEditors.CheckEdit dontShowCheckBox;
        private System.Windows.Forms.Button expandBtn;
    }
}
