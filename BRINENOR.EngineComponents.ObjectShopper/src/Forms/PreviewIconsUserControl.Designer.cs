namespace BRINENOR.EngineComponents.ObjectShopper.Forms
{
    partial class PreviewIconsUserControl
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
            this.StopLoading(true);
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
            this.filesLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.handleMenuStrip = new System.Windows.Forms.MenuStrip();
            this.unselectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertUnlinkMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertLinkMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.replaceObjectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertObjectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.keepSourceCheckBox = new System.Windows.Forms.CheckBox();
            this.linkToSourceCheckBox = new System.Windows.Forms.CheckBox();
            this.autoCropCheckBox = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.flowMultipageControl = new FlowMultipageControl();
            this.selectedObjectsLabel = new System.Windows.Forms.Label();
            this.progressBarLoading = new DevExpress.XtraEditors.ProgressBarControl();
            this.marqueeProgressBarLoader = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            this.handleMenuStrip.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarLoading.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.marqueeProgressBarLoader.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // filesLayoutPanel
            // 
            this.filesLayoutPanel.AutoScroll = true;
            this.filesLayoutPanel.AutoSize = true;
            this.filesLayoutPanel.BackColor = System.Drawing.SystemColors.Window;
            this.filesLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.filesLayoutPanel.Location = new System.Drawing.Point(0, 10);
            this.filesLayoutPanel.Margin = new System.Windows.Forms.Padding(2);
            this.filesLayoutPanel.Name = "filesLayoutPanel";
            this.filesLayoutPanel.Size = new System.Drawing.Size(310, 130);
            this.filesLayoutPanel.TabIndex = 4;
            this.filesLayoutPanel.SizeChanged += new System.EventHandler(this.FilesLayoutPanel_SizeChanged);
            this.filesLayoutPanel.Click += new System.EventHandler(this.FilesLayoutPanel_Click);
            this.filesLayoutPanel.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.FilesLayoutPanel_ControlAdded);
            // 
            // handleMenuStrip
            // 
            this.handleMenuStrip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.handleMenuStrip.BackColor = System.Drawing.Color.White;
            this.handleMenuStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.handleMenuStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.handleMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.unselectAllToolStripMenuItem,
            this.selectAllToolStripMenuItem,
            this.insertUnlinkMenuItem,
            this.insertLinkMenuItem,
            this.replaceObjectMenuItem,
            this.insertObjectMenuItem});
            this.handleMenuStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.handleMenuStrip.Location = new System.Drawing.Point(40, 0);
            this.handleMenuStrip.Name = "handleMenuStrip";
            this.handleMenuStrip.Padding = new System.Windows.Forms.Padding(3, 2, 0, 2);
            this.handleMenuStrip.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.handleMenuStrip.ShowItemToolTips = true;
            this.handleMenuStrip.Size = new System.Drawing.Size(269, 40);
            this.handleMenuStrip.TabIndex = 2;
            this.handleMenuStrip.Text = "viewMenuStrip";
            // 
            // unselectAllToolStripMenuItem
            // 
            this.unselectAllToolStripMenuItem.AutoToolTip = true;
            this.unselectAllToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.unselectAllToolStripMenuItem.Image = global::BRINENOR.EngineComponents.ObjectShopper.Properties.Resources.ic_deselect_all;
            this.unselectAllToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.unselectAllToolStripMenuItem.Name = "unselectAllToolStripMenuItem";
            this.unselectAllToolStripMenuItem.Size = new System.Drawing.Size(44, 36);
            this.unselectAllToolStripMenuItem.Text = "Unselect";
            this.unselectAllToolStripMenuItem.ToolTipText = "Unselect all";
            this.unselectAllToolStripMenuItem.Click += new System.EventHandler(this.UnselectAllToolStripMenuItem_Click);
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.AutoToolTip = true;
            this.selectAllToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.selectAllToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.selectAllToolStripMenuItem.Image = global::BRINENOR.EngineComponents.ObjectShopper.Properties.Resources.ic_select_all;
            this.selectAllToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(44, 36);
            this.selectAllToolStripMenuItem.Text = "Select all";
            this.selectAllToolStripMenuItem.ToolTipText = "Select all";
            this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.SelectAllToolStripMenuItem_Click);
            // 
            // insertUnlinkMenuItem
            // 
            this.insertUnlinkMenuItem.AutoToolTip = true;
            this.insertUnlinkMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.insertUnlinkMenuItem.Image = global::BRINENOR.EngineComponents.ObjectShopper.Properties.Resources.ic_add_file;
            this.insertUnlinkMenuItem.Name = "insertUnlinkMenuItem";
            this.insertUnlinkMenuItem.Size = new System.Drawing.Size(44, 36);
            this.insertUnlinkMenuItem.Text = "Insert";
            this.insertUnlinkMenuItem.ToolTipText = "Insert unlinked content";
            this.insertUnlinkMenuItem.Click += new System.EventHandler(this.InsertUnlinkMenuItem_Click);
            // 
            // insertLinkMenuItem
            // 
            this.insertLinkMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.insertLinkMenuItem.Image = global::BRINENOR.EngineComponents.ObjectShopper.Properties.Resources.ic_linked_file;
            this.insertLinkMenuItem.Name = "insertLinkMenuItem";
            this.insertLinkMenuItem.Size = new System.Drawing.Size(44, 36);
            this.insertLinkMenuItem.Text = "Insert linked";
            this.insertLinkMenuItem.ToolTipText = "Insert linked content";
            this.insertLinkMenuItem.Click += new System.EventHandler(this.InsertLinkMenuItem_Click);
            // 
            // replaceObjectMenuItem
            // 
            this.replaceObjectMenuItem.AutoToolTip = true;
            this.replaceObjectMenuItem.Image = global::BRINENOR.EngineComponents.ObjectShopper.Properties.Resources.ic_replace;
            this.replaceObjectMenuItem.Name = "replaceObjectMenuItem";
            this.replaceObjectMenuItem.Size = new System.Drawing.Size(44, 36);
            this.replaceObjectMenuItem.ToolTipText = "Replace slides";
            this.replaceObjectMenuItem.Click += new System.EventHandler(this.ReplaceMenuItem_Click);
            // 
            // insertObjectMenuItem
            // 
            this.insertObjectMenuItem.AutoToolTip = true;
            this.insertObjectMenuItem.Image = global::BRINENOR.EngineComponents.ObjectShopper.Properties.Resources.ic_insert;
            this.insertObjectMenuItem.Name = "insertObjectMenuItem";
            this.insertObjectMenuItem.Size = new System.Drawing.Size(44, 36);
            this.insertObjectMenuItem.ToolTipText = "Insert slides";
            this.insertObjectMenuItem.Click += new System.EventHandler(this.InsertMenuItem_Click);
            // 
            // keepSourceCheckBox
            // 
            this.keepSourceCheckBox.AutoSize = true;
            this.keepSourceCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.keepSourceCheckBox.Location = new System.Drawing.Point(2, 2);
            this.keepSourceCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.keepSourceCheckBox.Name = "keepSourceCheckBox";
            this.keepSourceCheckBox.Size = new System.Drawing.Size(135, 17);
            this.keepSourceCheckBox.TabIndex = 0;
            this.keepSourceCheckBox.Text = "Keep source formatting";
            this.keepSourceCheckBox.UseVisualStyleBackColor = true;
            this.keepSourceCheckBox.CheckedChanged += new System.EventHandler(this.KeepSourceCheckBox_CheckedChanged);
            // 
            // linkToSourceCheckBox
            // 
            this.linkToSourceCheckBox.AutoSize = true;
            this.linkToSourceCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkToSourceCheckBox.Location = new System.Drawing.Point(2, 18);
            this.linkToSourceCheckBox.Margin = new System.Windows.Forms.Padding(0);
            this.linkToSourceCheckBox.Name = "linkToSourceCheckBox";
            this.linkToSourceCheckBox.Size = new System.Drawing.Size(93, 17);
            this.linkToSourceCheckBox.TabIndex = 5;
            this.linkToSourceCheckBox.Text = "Link to source";
            this.linkToSourceCheckBox.UseVisualStyleBackColor = true;
            this.linkToSourceCheckBox.CheckedChanged += new System.EventHandler(this.LinkToSourceCheckBox_CheckedChanged);
            // 
            // autoCropCheckBox
            // 
            this.autoCropCheckBox.AutoSize = true;
            this.autoCropCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoCropCheckBox.Location = new System.Drawing.Point(2, 2);
            this.autoCropCheckBox.Margin = new System.Windows.Forms.Padding(0);
            this.autoCropCheckBox.Name = "autoCropCheckBox";
            this.autoCropCheckBox.Size = new System.Drawing.Size(121, 17);
            this.autoCropCheckBox.TabIndex = 6;
            this.autoCropCheckBox.Text = "Auto load Crop view";
            this.autoCropCheckBox.UseVisualStyleBackColor = true;
            this.autoCropCheckBox.CheckedChanged += new System.EventHandler(this.AutoCropCheckBox_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 201);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(310, 0);
            this.panel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.AutoSize = true;
            this.panel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.flowMultipageControl);
            this.panel2.Controls.Add(this.handleMenuStrip);
            this.panel2.Controls.Add(this.linkToSourceCheckBox);
            this.panel2.Controls.Add(this.autoCropCheckBox);
            this.panel2.Controls.Add(this.keepSourceCheckBox);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 153);
            this.panel2.Margin = new System.Windows.Forms.Padding(2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(310, 48);
            this.panel2.TabIndex = 7;
            // 
            // flowMultipageControl
            // 
            this.flowMultipageControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.flowMultipageControl.AutoSize = true;
            this.flowMultipageControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowMultipageControl.Location = new System.Drawing.Point(191, 11);
            this.flowMultipageControl.Name = "flowMultipageControl";
            this.flowMultipageControl.Size = new System.Drawing.Size(115, 34);
            this.flowMultipageControl.TabIndex = 7;
            this.flowMultipageControl.Visible = false;
            // 
            // selectedObjectsLabel
            // 
            this.selectedObjectsLabel.BackColor = System.Drawing.Color.White;
            this.selectedObjectsLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.selectedObjectsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.selectedObjectsLabel.Location = new System.Drawing.Point(0, 140);
            this.selectedObjectsLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.selectedObjectsLabel.Name = "selectedObjectsLabel";
            this.selectedObjectsLabel.Size = new System.Drawing.Size(310, 13);
            this.selectedObjectsLabel.TabIndex = 0;
            this.selectedObjectsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // progressBarLoading
            // 
            this.progressBarLoading.Dock = System.Windows.Forms.DockStyle.Top;
            this.progressBarLoading.EditValue = 50;
            this.progressBarLoading.Location = new System.Drawing.Point(0, 0);
            this.progressBarLoading.Margin = new System.Windows.Forms.Padding(2);
            this.progressBarLoading.Name = "progressBarLoading";
            this.progressBarLoading.Properties.AllowFocused = false;
            this.progressBarLoading.Properties.Appearance.BorderColor = System.Drawing.Color.White;
            this.progressBarLoading.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.progressBarLoading.Properties.EndColor = System.Drawing.Color.FromArgb(0, 169, 254);
            this.progressBarLoading.Properties.LookAndFeel.SkinName = "Metropolis";
            this.progressBarLoading.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.progressBarLoading.Properties.PercentView = false;
            this.progressBarLoading.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Broken;
            this.progressBarLoading.Properties.ReadOnly = true;
            this.progressBarLoading.Properties.StartColor = System.Drawing.Color.FromArgb(0, 169, 254);
            this.progressBarLoading.Size = new System.Drawing.Size(310, 5);
            this.progressBarLoading.TabIndex = 0;
            this.progressBarLoading.TabStop = true;
            this.progressBarLoading.Visible = false;
            // 
            // marqueeProgressBarLoader
            // 
            this.marqueeProgressBarLoader.Dock = System.Windows.Forms.DockStyle.Top;
            this.marqueeProgressBarLoader.EditValue = 0;
            this.marqueeProgressBarLoader.Location = new System.Drawing.Point(0, 5);
            this.marqueeProgressBarLoader.Margin = new System.Windows.Forms.Padding(2);
            this.marqueeProgressBarLoader.Name = "marqueeProgressBarLoader";
            this.marqueeProgressBarLoader.Properties.AllowFocused = false;
            this.marqueeProgressBarLoader.Properties.Appearance.BorderColor = System.Drawing.Color.White;
            this.marqueeProgressBarLoader.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.marqueeProgressBarLoader.Properties.EndColor = System.Drawing.Color.FromArgb(0, 169, 254);
            this.marqueeProgressBarLoader.Properties.LookAndFeel.SkinName = "Metropolis";
            this.marqueeProgressBarLoader.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.marqueeProgressBarLoader.Properties.ProgressAnimationMode = DevExpress.Utils.Drawing.ProgressAnimationMode.PingPong;
            this.marqueeProgressBarLoader.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Broken;
            this.marqueeProgressBarLoader.Properties.StartColor = System.Drawing.Color.FromArgb(0, 169, 254);
            this.marqueeProgressBarLoader.Size = new System.Drawing.Size(310, 5);
            this.marqueeProgressBarLoader.TabIndex = 8;
            this.marqueeProgressBarLoader.TabStop = true;
            this.marqueeProgressBarLoader.Visible = false;
            // 
            // PreviewIconsUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.filesLayoutPanel);
            this.Controls.Add(this.selectedObjectsLabel);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.marqueeProgressBarLoader);
            this.Controls.Add(this.progressBarLoading);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "PreviewIconsUserControl";
            this.Size = new System.Drawing.Size(310, 201);
            this.handleMenuStrip.ResumeLayout(false);
            this.handleMenuStrip.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarLoading.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.marqueeProgressBarLoader.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel filesLayoutPanel;
        private System.Windows.Forms.MenuStrip handleMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unselectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertUnlinkMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertLinkMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertObjectMenuItem;
        private System.Windows.Forms.ToolStripMenuItem replaceObjectMenuItem;
        private System.Windows.Forms.CheckBox keepSourceCheckBox;
        private System.Windows.Forms.CheckBox linkToSourceCheckBox;
        private System.Windows.Forms.Label selectedObjectsLabel;
        private System.Windows.Forms.CheckBox autoCropCheckBox;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private DevExpress.XtraEditors.ProgressBarControl progressBarLoading;
        private DevExpress.XtraEditors.MarqueeProgressBarControl marqueeProgressBarLoader;
        private FlowMultipageControl flowMultipageControl;
    }
}
