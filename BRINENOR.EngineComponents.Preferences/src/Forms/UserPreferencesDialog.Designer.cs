namespace BRINENOR.EngineComponents.Preferences.Forms
{
    partial class UserPreferencesDialog
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserPreferencesDialog));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.closeBtn = new DevExpress.XtraEditors.SimpleButton();
            this.applyBtn = new DevExpress.XtraEditors.SimpleButton();
            this.settingsPanel = new System.Windows.Forms.Panel();
            this.settingsTitleLabel = new DevExpress.XtraEditors.LabelControl();
            this.versionLabel = new DevExpress.XtraEditors.LabelControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.settingsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.closeBtn, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.applyBtn, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(1, 447);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(298, 35);
            this.tableLayoutPanel1.TabIndex = 8;
            // 
            // closeBtn
            // 
            this.closeBtn.AllowFocus = false;
            this.closeBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.closeBtn.Location = new System.Drawing.Point(152, 5);
            this.closeBtn.LookAndFeel.SkinName = "Metropolis";
            this.closeBtn.LookAndFeel.UseDefaultLookAndFeel = false;
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new System.Drawing.Size(141, 25);
            this.closeBtn.TabIndex = 2;
            this.closeBtn.Text = "Cancel";
            // 
            // applyBtn
            // 
            this.applyBtn.AllowFocus = false;
            this.applyBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.applyBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.applyBtn.Location = new System.Drawing.Point(5, 5);
            this.applyBtn.LookAndFeel.SkinName = "Metropolis";
            this.applyBtn.LookAndFeel.UseDefaultLookAndFeel = false;
            this.applyBtn.Name = "applyBtn";
            this.applyBtn.Size = new System.Drawing.Size(141, 25);
            this.applyBtn.TabIndex = 1;
            this.applyBtn.Text = "Apply";
            this.applyBtn.Click += new System.EventHandler(this.applyBtn_Click);
            // 
            // settingsPanel
            // 
            this.settingsPanel.AutoSize = true;
            this.settingsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.settingsPanel.BackColor = System.Drawing.Color.White;
            this.settingsPanel.Controls.Add(this.versionLabel);
            this.settingsPanel.Controls.Add(this.settingsTitleLabel);
            this.settingsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.settingsPanel.Location = new System.Drawing.Point(1, 1);
            this.settingsPanel.Name = "settingsPanel";
            this.settingsPanel.Size = new System.Drawing.Size(298, 446);
            this.settingsPanel.TabIndex = 10;
            // 
            // settingsTitleLabel
            // 
            this.settingsTitleLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.settingsTitleLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.settingsTitleLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.settingsTitleLabel.Location = new System.Drawing.Point(0, 0);
            this.settingsTitleLabel.Name = "settingsTitleLabel";
            this.settingsTitleLabel.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.settingsTitleLabel.Size = new System.Drawing.Size(298, 28);
            this.settingsTitleLabel.TabIndex = 0;
            this.settingsTitleLabel.Text = "SETTINGS";
            // 
            // versionLabel
            // 
            this.versionLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.versionLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.versionLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.versionLabel.Location = new System.Drawing.Point(152, 0);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new System.Drawing.Size(131, 28);
            this.versionLabel.TabIndex = 1;
            this.versionLabel.Text = "Version 1.6.5";
            // 
            // UserPreferencesDialog
            // 
            this.AcceptButton = this.applyBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.CancelButton = this.closeBtn;
            this.ClientSize = new System.Drawing.Size(300, 483);
            this.Controls.Add(this.settingsPanel);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 0);
            this.Name = "UserPreferencesDialog";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Settings";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.settingsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel settingsPanel;
        private DevExpress.XtraEditors.LabelControl settingsTitleLabel;
        private DevExpress.XtraEditors.SimpleButton applyBtn;
        private DevExpress.XtraEditors.SimpleButton closeBtn;
        private DevExpress.XtraEditors.LabelControl versionLabel;
    }
}
