namespace BRINENOR.EngineComponents.UserInterface {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Collections.Generic;

    using Common;
    using DevExpress.Utils;
    using Configurations;
    using UserInterface.Controls;
    using DevExpress.XtraEditors;

    public partial class NavigationControl {
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NavigationControl));
            searchExpandablePanel = new BRINENOR.EngineComponents.UserInterface.Controls.ExpandablePanel();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            searchControl = new BRINENOR.EngineComponents.UserInterface.Controls.SearchControl();
            searchOptionsPanel = new BRINENOR.EngineComponents.Preferences.Forms.SearchOptions();
            searchByTagDDBtn = new DevExpress.XtraEditors.DropDownButton();
            repositoryExpandablePanel = new BRINENOR.EngineComponents.UserInterface.Controls.ExpandablePanel();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            repositoryComboBox = new System.Windows.Forms.ComboBox();
            settingsButton = new DevExpress.XtraEditors.SimpleButton();
            groupBox1 = new System.Windows.Forms.GroupBox();
            addRepositoryBtn = new DevExpress.XtraEditors.SimpleButton();
            deleteRepositoryBtn = new DevExpress.XtraEditors.SimpleButton();
            repositoryNameBox = new BRINENOR.EngineComponents.UserInterface.Controls.HintTextBox();
            repositoryLabel = new System.Windows.Forms.Label();
            zoomBarControl = new DevExpress.XtraEditors.ZoomTrackBarControl();
            zoomBarPanel = new System.Windows.Forms.Panel();
            percentageBtn = new DevExpress.XtraEditors.SimpleButton();
            fillWindowBtn = new DevExpress.XtraEditors.SimpleButton();
            treeImageList = new System.Windows.Forms.ImageList(this.components);
            treeNodeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            viewSlidesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            copyToActivePresentationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            openAsCopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            linkedOptionsPanel = new System.Windows.Forms.TableLayoutPanel();
            checkUpdatesButton = new DevExpress.XtraEditors.SimpleButton();
            revertOriginalButton = new DevExpress.XtraEditors.SimpleButton();
            mergeButton = new DevExpress.XtraEditors.SimpleButton();
            expandablePanelImageTools = new BRINENOR.EngineComponents.UserInterface.Controls.ExpandablePanel();
            menuStrip_ImageTools = new System.Windows.Forms.MenuStrip();
            toolStripMenuItem_Crop = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem_Fill = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem_Fit = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem_InsertImage = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem_PasteImage = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem_Compress = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem_RoundCorners = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem_Reset = new System.Windows.Forms.ToolStripMenuItem();
            numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            numericUpDown_RoundCorners = new System.Windows.Forms.NumericUpDown();
            label_RoundCornersSize = new System.Windows.Forms.Label();
            openFileDialog_InsertImage = new System.Windows.Forms.OpenFileDialog();
            navigatorTabControl = new BRINENOR.EngineComponents.UserInterface.Controls.SdXtraTabControl();
            navigatorPage = new DevExpress.XtraTab.XtraTabPage();
            switchDisplayPanel = new System.Windows.Forms.Panel();
            tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            switchDetailsButton = new BRINENOR.EngineComponents.UserInterface.Controls.SwitchButton();
            detailsLabel = new DevExpress.XtraEditors.LabelControl();
            tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            switchDisplayButton = new BRINENOR.EngineComponents.UserInterface.Controls.SwitchButton();
            thumbnailsLabel = new DevExpress.XtraEditors.LabelControl();
            folderBrowser = new BRINENOR.EngineComponents.UserInterface.Dialogs.FolderBrowser.ShellFolderBrowser();
            searchExpandablePanel.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            repositoryExpandablePanel.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(zoomBarControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(zoomBarControl.Properties)).BeginInit();
            zoomBarPanel.SuspendLayout();
            treeNodeContextMenu.SuspendLayout();
            linkedOptionsPanel.SuspendLayout();
            expandablePanelImageTools.SuspendLayout();
            menuStrip_ImageTools.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(numericUpDown1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(numericUpDown_RoundCorners)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(navigatorTabControl)).BeginInit();
            navigatorTabControl.SuspendLayout();
            switchDisplayPanel.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            tableLayoutPanel5.SuspendLayout();
            tableLayoutPanel4.SuspendLayout();
            SuspendLayout();
            // 
            // searchExpandablePanel
            // 
            searchExpandablePanel.AnimationTime = 800;
            searchExpandablePanel.BackColor = System.Drawing.SystemColors.Window;
            searchExpandablePanel.Controls.Add(tableLayoutPanel1);
            searchExpandablePanel.Dock = System.Windows.Forms.DockStyle.Top;
            searchExpandablePanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            searchExpandablePanel.Location = new System.Drawing.Point(0, 160);
            searchExpandablePanel.MaxHeight = 265;
            searchExpandablePanel.MinHeight = 42;
            searchExpandablePanel.Name = "searchExpandablePanel";
            searchExpandablePanel.Padding = new System.Windows.Forms.Padding(1, 1, 1, 0);
            searchExpandablePanel.PanelText = "Search options";
            searchExpandablePanel.Size = new System.Drawing.Size(334, 265);
            searchExpandablePanel.TabIndex = 4;
            searchExpandablePanel.TextColor = Color.Silver;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel1.Controls.Add(searchControl, 0, 0);
            tableLayoutPanel1.Controls.Add(searchOptionsPanel, 0, 1);
            tableLayoutPanel1.Controls.Add(searchByTagDDBtn, 1, 0);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(1, 1);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 4);
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 230F));
            tableLayoutPanel1.Size = new System.Drawing.Size(332, 264);
            tableLayoutPanel1.TabIndex = 2;
            // 
            // searchControl
            // 
            searchControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            searchControl.Dock = System.Windows.Forms.DockStyle.Fill;
            searchControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            searchControl.IsSearching = false;
            searchControl.Location = new System.Drawing.Point(0, 0);
            searchControl.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            searchControl.MinimumSize = new System.Drawing.Size(2, 20);
            searchControl.Name = "searchControl";
            searchControl.Size = new System.Drawing.Size(291, 23);
            searchControl.TabIndex = 1;
            // 
            // searchOptionsPanel
            // 
            tableLayoutPanel1.SetColumnSpan(searchOptionsPanel, 2);
            searchOptionsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            searchOptionsPanel.Location = new System.Drawing.Point(0, 23);
            searchOptionsPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 9);
            searchOptionsPanel.Name = "searchOptionsPanel";
            searchOptionsPanel.Size = new System.Drawing.Size(332, 228);
            searchOptionsPanel.TabIndex = 2;
            // 
            // searchByTagDDBtn
            // 
            searchByTagDDBtn.AllowFocus = false;
            searchByTagDDBtn.Appearance.BackColor = Color.White;
            searchByTagDDBtn.Appearance.Options.UseBackColor = true;
            searchByTagDDBtn.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            searchByTagDDBtn.Enabled = false;
            searchByTagDDBtn.Image = Properties.Resources.ic_tag;
            searchByTagDDBtn.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            searchByTagDDBtn.Location = new System.Drawing.Point(292, 0);
            searchByTagDDBtn.LookAndFeel.SkinName = "Metropolis";
            searchByTagDDBtn.LookAndFeel.UseDefaultLookAndFeel = false;
            searchByTagDDBtn.Margin = new System.Windows.Forms.Padding(0);
            searchByTagDDBtn.Name = "searchByTagDDBtn";
            searchByTagDDBtn.Size = new System.Drawing.Size(40, 23);
            searchByTagDDBtn.TabIndex = 3;
            searchByTagDDBtn.ArrowButtonClick += new System.EventHandler(searchByTagDDBtn_ArrowButtonClick);
            searchByTagDDBtn.Click += new System.EventHandler(searchByTagDDBtn_Click);
            // 
            // repositoryExpandablePanel
            // 
            repositoryExpandablePanel.BackColor = System.Drawing.SystemColors.Window;
            repositoryExpandablePanel.Controls.Add(tableLayoutPanel2);
            repositoryExpandablePanel.Dock = System.Windows.Forms.DockStyle.Top;
            repositoryExpandablePanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            repositoryExpandablePanel.Location = new System.Drawing.Point(0, 32);
            repositoryExpandablePanel.MaxHeight = 124;
            repositoryExpandablePanel.MinHeight = 40;
            repositoryExpandablePanel.Name = "repositoryExpandablePanel";
            repositoryExpandablePanel.Padding = new System.Windows.Forms.Padding(1, 1, 1, 0);
            repositoryExpandablePanel.PanelText = "Repositories options";
            repositoryExpandablePanel.Size = new System.Drawing.Size(334, 128);
            repositoryExpandablePanel.TabIndex = 3;
            repositoryExpandablePanel.TextColor = Color.Silver;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            tableLayoutPanel2.Controls.Add(repositoryComboBox, 0, 0);
            tableLayoutPanel2.Controls.Add(settingsButton, 1, 0);
            tableLayoutPanel2.Controls.Add(groupBox1, 0, 1);
            tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel2.Location = new System.Drawing.Point(1, 1);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 2;
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel2.Size = new System.Drawing.Size(332, 127);
            tableLayoutPanel2.TabIndex = 1;
            // 
            // repositoryComboBox
            // 
            repositoryComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            repositoryComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            repositoryComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            repositoryComboBox.ForeColor = System.Drawing.SystemColors.WindowText;
            repositoryComboBox.FormattingEnabled = true;
            repositoryComboBox.Location = new System.Drawing.Point(0, 1);
            repositoryComboBox.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            repositoryComboBox.MaxDropDownItems = 10;
            repositoryComboBox.Name = "repositoryComboBox";
            repositoryComboBox.Size = new System.Drawing.Size(308, 21);
            repositoryComboBox.TabIndex = 0;
            repositoryComboBox.SelectedValueChanged += new System.EventHandler(RepositoryComboBox_SelectedValueChanged);
            // 
            // settingsButton
            // 
            settingsButton.AllowFocus = false;
            settingsButton.Appearance.BackColor = Color.Transparent;
            settingsButton.Appearance.Options.UseBackColor = true;
            settingsButton.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            settingsButton.Dock = System.Windows.Forms.DockStyle.Fill;
            settingsButton.Image = Properties.Resources.settings__2_1;
            settingsButton.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            settingsButton.Location = new System.Drawing.Point(309, 0);
            settingsButton.LookAndFeel.SkinName = "Office 2010 Silver";
            settingsButton.LookAndFeel.UseDefaultLookAndFeel = false;
            settingsButton.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
            settingsButton.Name = "settingsButton";
            settingsButton.Size = new System.Drawing.Size(22, 22);
            settingsButton.TabIndex = 2;
            settingsButton.Text = "Settings";
            settingsButton.Click += new System.EventHandler(SettingsButton_Click);
            // 
            // groupBox1
            // 
            tableLayoutPanel2.SetColumnSpan(groupBox1, 2);
            groupBox1.Controls.Add(addRepositoryBtn);
            groupBox1.Controls.Add(deleteRepositoryBtn);
            groupBox1.Controls.Add(repositoryNameBox);
            groupBox1.Controls.Add(repositoryLabel);
            groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            groupBox1.ForeColor = Color.RoyalBlue;
            groupBox1.Location = new System.Drawing.Point(3, 28);
            groupBox1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 16);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(326, 83);
            groupBox1.TabIndex = 2;
            groupBox1.TabStop = false;
            groupBox1.Text = "Manage custom repositories";
            // 
            // addRepositoryBtn
            // 
            addRepositoryBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            addRepositoryBtn.Image = Properties.Resources.ic_add;
            addRepositoryBtn.Location = new System.Drawing.Point(253, 17);
            addRepositoryBtn.LookAndFeel.SkinName = "Metropolis";
            addRepositoryBtn.LookAndFeel.UseDefaultLookAndFeel = false;
            addRepositoryBtn.Name = "addRepositoryBtn";
            addRepositoryBtn.Size = new System.Drawing.Size(67, 24);
            addRepositoryBtn.TabIndex = 6;
            addRepositoryBtn.Text = "Add";
            addRepositoryBtn.Click += new System.EventHandler(AddRepositoryBtn_Click);
            // 
            // deleteRepositoryBtn
            // 
            deleteRepositoryBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            deleteRepositoryBtn.Image = Properties.Resources.ic_delete;
            deleteRepositoryBtn.Location = new System.Drawing.Point(253, 47);
            deleteRepositoryBtn.LookAndFeel.SkinName = "Metropolis";
            deleteRepositoryBtn.LookAndFeel.UseDefaultLookAndFeel = false;
            deleteRepositoryBtn.Name = "deleteRepositoryBtn";
            deleteRepositoryBtn.Size = new System.Drawing.Size(67, 24);
            deleteRepositoryBtn.TabIndex = 5;
            deleteRepositoryBtn.Text = "Delete";
            deleteRepositoryBtn.Click += new System.EventHandler(DeleteRepositoryBtn_Click);
            // 
            // repositoryNameBox
            // 
            repositoryNameBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            repositoryNameBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            repositoryNameBox.ForeColor = SystemColors.ControlText;
            repositoryNameBox.HintColor = Color.Silver;
            repositoryNameBox.HintText = "Repository name";
            repositoryNameBox.Location = new System.Drawing.Point(6, 19);
            repositoryNameBox.Name = "repositoryNameBox";
            repositoryNameBox.Size = new System.Drawing.Size(241, 20);
            repositoryNameBox.TabIndex = 1;
            repositoryNameBox.KeyUp += new System.Windows.Forms.KeyEventHandler(repositoryNameBox_KeyUp);
            // 
            // repositoryLabel
            // 
            repositoryLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            repositoryLabel.AutoEllipsis = true;
            repositoryLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            repositoryLabel.ForeColor = SystemColors.ControlText;
            repositoryLabel.Location = new System.Drawing.Point(6, 49);
            repositoryLabel.Name = "repositoryLabel";
            repositoryLabel.Size = new System.Drawing.Size(241, 20);
            repositoryLabel.TabIndex = 4;
            repositoryLabel.Text = "No repository";
            repositoryLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // zoomBarControl
            // 
            zoomBarControl.Dock = System.Windows.Forms.DockStyle.Fill;
            zoomBarControl.EditValue = 11;
            zoomBarControl.Location = new System.Drawing.Point(40, 0);
            zoomBarControl.Name = "zoomBarControl";
            zoomBarControl.Properties.Alignment = VertAlignment.Center;
            zoomBarControl.Properties.AllowFocused = false;
            zoomBarControl.Properties.LargeChange = 4;
            zoomBarControl.Properties.LookAndFeel.SkinName = "Metropolis";
            zoomBarControl.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            zoomBarControl.Properties.Maximum = 21;
            zoomBarControl.Properties.Minimum = 1;
            zoomBarControl.Properties.ScrollThumbStyle = DevExpress.XtraEditors.Repository.ScrollThumbStyle.ArrowDownRight;
            zoomBarControl.Size = new System.Drawing.Size(270, 24);
            zoomBarControl.TabIndex = 1;
            zoomBarControl.Value = 11;
            zoomBarControl.ValueChanged += new System.EventHandler(zoomBarControl_ValueChanged);
            // 
            // zoomBarPanel
            // 
            zoomBarPanel.Controls.Add(zoomBarControl);
            zoomBarPanel.Controls.Add(percentageBtn);
            zoomBarPanel.Controls.Add(fillWindowBtn);
            zoomBarPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            zoomBarPanel.Location = new System.Drawing.Point(0, 661);
            zoomBarPanel.Name = "zoomBarPanel";
            zoomBarPanel.Size = new System.Drawing.Size(334, 24);
            zoomBarPanel.TabIndex = 6;
            // 
            // percentageBtn
            // 
            percentageBtn.AllowFocus = false;
            percentageBtn.Dock = System.Windows.Forms.DockStyle.Left;
            percentageBtn.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            percentageBtn.Location = new System.Drawing.Point(0, 0);
            percentageBtn.LookAndFeel.SkinName = "Metropolis";
            percentageBtn.LookAndFeel.UseDefaultLookAndFeel = false;
            percentageBtn.Name = "percentageBtn";
            percentageBtn.Size = new System.Drawing.Size(40, 24);
            percentageBtn.TabIndex = 1;
            percentageBtn.Text = "100%";
            percentageBtn.Click += new System.EventHandler(percentageBtn_Click);
            // 
            // fillWindowBtn
            // 
            fillWindowBtn.AllowFocus = false;
            fillWindowBtn.Dock = System.Windows.Forms.DockStyle.Right;
            fillWindowBtn.Image = Properties.Resources.top_right_expand;
            fillWindowBtn.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            fillWindowBtn.Location = new System.Drawing.Point(310, 0);
            fillWindowBtn.LookAndFeel.SkinName = "Metropolis";
            fillWindowBtn.LookAndFeel.UseDefaultLookAndFeel = false;
            fillWindowBtn.Name = "fillWindowBtn";
            fillWindowBtn.Size = new System.Drawing.Size(24, 24);
            fillWindowBtn.TabIndex = 0;
            fillWindowBtn.ToolTip = "Fit window";
            fillWindowBtn.Click += new System.EventHandler(fillWindowBtn_Click);
            // 
            // treeImageList
            // 
            treeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeImageList.ImageStream")));
            treeImageList.TransparentColor = Color.Transparent;
            treeImageList.Images.SetKeyName(0, "ic_pptx.png");
            // 
            // treeNodeContextMenu
            // 
            treeNodeContextMenu.Items.AddRange(new ToolStripItem[] {
            viewSlidesMenuItem,
            copyToActivePresentationMenuItem,
            openAsCopyMenuItem});
            treeNodeContextMenu.Name = "contextMenuStrip1";
            treeNodeContextMenu.Size = new System.Drawing.Size(264, 70);
            // 
            // viewSlidesMenuItem
            // 
            viewSlidesMenuItem.Image = Properties.Resources.ic_pptx;
            viewSlidesMenuItem.Name = "viewSlidesMenuItem";
            viewSlidesMenuItem.Size = new System.Drawing.Size(263, 22);
            viewSlidesMenuItem.Text = "View slides in presentation";
            viewSlidesMenuItem.Click += new System.EventHandler(ViewSlidesMenuItem_Click);
            // 
            // copyToActivePresentationMenuItem
            // 
            copyToActivePresentationMenuItem.Image = Properties.Resources.copy_slides;
            copyToActivePresentationMenuItem.Name = "copyToActivePresentationMenuItem";
            copyToActivePresentationMenuItem.Size = new System.Drawing.Size(263, 22);
            copyToActivePresentationMenuItem.Text = "Copy content to active presentation";
            copyToActivePresentationMenuItem.Click += new System.EventHandler(CopyToActivePresentationMenuItem_Click);
            // 
            // openAsCopyMenuItem
            // 
            openAsCopyMenuItem.Image = Properties.Resources.open;
            openAsCopyMenuItem.Name = "openAsCopyMenuItem";
            openAsCopyMenuItem.Size = new System.Drawing.Size(263, 22);
            openAsCopyMenuItem.Text = "Open a copy of this presentation";
            openAsCopyMenuItem.Click += new System.EventHandler(OpenAsCopyMenuItem_Click);
            // 
            // linkedOptionsPanel
            // 
            linkedOptionsPanel.ColumnCount = 3;
            linkedOptionsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
            linkedOptionsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
            linkedOptionsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
            linkedOptionsPanel.Controls.Add(checkUpdatesButton, 0, 0);
            linkedOptionsPanel.Controls.Add(revertOriginalButton, 1, 0);
            linkedOptionsPanel.Controls.Add(mergeButton, 2, 0);
            linkedOptionsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            linkedOptionsPanel.Location = new System.Drawing.Point(0, 0);
            linkedOptionsPanel.Name = "linkedOptionsPanel";
            linkedOptionsPanel.RowCount = 1;
            linkedOptionsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            linkedOptionsPanel.Size = new System.Drawing.Size(334, 32);
            linkedOptionsPanel.TabIndex = 7;
            // 
            // checkUpdatesButton
            // 
            checkUpdatesButton.AllowFocus = false;
            checkUpdatesButton.Appearance.Options.UseTextOptions = true;
            checkUpdatesButton.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            checkUpdatesButton.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.None;
            checkUpdatesButton.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            checkUpdatesButton.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            checkUpdatesButton.Dock = System.Windows.Forms.DockStyle.Fill;
            checkUpdatesButton.Image = Properties.Resources.updates;
            checkUpdatesButton.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            checkUpdatesButton.Location = new System.Drawing.Point(1, 0);
            checkUpdatesButton.LookAndFeel.SkinName = "Metropolis";
            checkUpdatesButton.LookAndFeel.UseDefaultLookAndFeel = false;
            checkUpdatesButton.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
            checkUpdatesButton.Name = "checkUpdatesButton";
            checkUpdatesButton.Size = new System.Drawing.Size(109, 31);
            checkUpdatesButton.TabIndex = 1;
            checkUpdatesButton.Text = "Check for updates";
            checkUpdatesButton.Click += new System.EventHandler(CheckUpdatesButton_Click);
            // 
            // revertOriginalButton
            // 
            revertOriginalButton.AllowFocus = false;
            revertOriginalButton.Appearance.Options.UseTextOptions = true;
            revertOriginalButton.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            revertOriginalButton.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.None;
            revertOriginalButton.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            revertOriginalButton.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            revertOriginalButton.Dock = System.Windows.Forms.DockStyle.Fill;
            revertOriginalButton.Image = Properties.Resources.oboe_reload;
            revertOriginalButton.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            revertOriginalButton.Location = new System.Drawing.Point(112, 0);
            revertOriginalButton.LookAndFeel.SkinName = "Metropolis";
            revertOriginalButton.LookAndFeel.UseDefaultLookAndFeel = false;
            revertOriginalButton.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
            revertOriginalButton.Name = "revertOriginalButton";
            revertOriginalButton.Size = new System.Drawing.Size(109, 31);
            revertOriginalButton.TabIndex = 0;
            revertOriginalButton.Text = "Revert to original";
            revertOriginalButton.Click += new System.EventHandler(RevertOriginalButton_Click);
            // 
            // mergeButton
            // 
            mergeButton.AllowFocus = false;
            mergeButton.Appearance.Options.UseTextOptions = true;
            mergeButton.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            mergeButton.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.None;
            mergeButton.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            mergeButton.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            mergeButton.Dock = System.Windows.Forms.DockStyle.Fill;
            mergeButton.Image = Properties.Resources.ImportData;
            mergeButton.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            mergeButton.Location = new System.Drawing.Point(223, 0);
            mergeButton.LookAndFeel.SkinName = "Metropolis";
            mergeButton.LookAndFeel.UseDefaultLookAndFeel = false;
            mergeButton.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
            mergeButton.Name = "mergeButton";
            mergeButton.Size = new System.Drawing.Size(110, 31);
            mergeButton.TabIndex = 2;
            mergeButton.Click += new System.EventHandler(mergeButton_Click);
            // 
            // expandablePanelImageTools
            // 
            expandablePanelImageTools.Controls.Add(menuStrip_ImageTools);
            expandablePanelImageTools.Controls.Add(numericUpDown1);
            expandablePanelImageTools.Controls.Add(numericUpDown_RoundCorners);
            expandablePanelImageTools.Controls.Add(label_RoundCornersSize);
            expandablePanelImageTools.Dock = System.Windows.Forms.DockStyle.Bottom;
            expandablePanelImageTools.Location = new System.Drawing.Point(0, 555);
            expandablePanelImageTools.MaxHeight = 80;
            expandablePanelImageTools.MinHeight = 17;
            expandablePanelImageTools.Name = "expandablePanelImageTools";
            expandablePanelImageTools.Padding = new System.Windows.Forms.Padding(1, 1, 1, 0);
            expandablePanelImageTools.PanelText = "Image tools";
            expandablePanelImageTools.Size = new System.Drawing.Size(334, 86);
            expandablePanelImageTools.TabIndex = 8;
            expandablePanelImageTools.TextColor = Color.Silver;
            // 
            // menuStrip_ImageTools
            // 
            menuStrip_ImageTools.BackColor = Color.White;
            menuStrip_ImageTools.BackgroundImageLayout = ImageLayout.Stretch;
            menuStrip_ImageTools.ImageScalingSize = new System.Drawing.Size(46, 46);
            menuStrip_ImageTools.Items.AddRange(new ToolStripItem[] {
            toolStripMenuItem_Crop,
            toolStripMenuItem_Fill,
            toolStripMenuItem_Fit,
            toolStripMenuItem_InsertImage,
            toolStripMenuItem_PasteImage,
            toolStripMenuItem_Compress,
            toolStripMenuItem_RoundCorners,
            toolStripMenuItem_Reset});
            menuStrip_ImageTools.Location = new System.Drawing.Point(1, 1);
            menuStrip_ImageTools.Name = "menuStrip_ImageTools";
            menuStrip_ImageTools.ShowItemToolTips = true;
            menuStrip_ImageTools.Size = new System.Drawing.Size(332, 42);
            menuStrip_ImageTools.TabIndex = 6;
            menuStrip_ImageTools.Text = "menuStrip1";
            // 
            // toolStripMenuItem_Crop
            // 
            toolStripMenuItem_Crop.AutoSize = false;
            toolStripMenuItem_Crop.Image = Properties.Resources.crop_1;
            toolStripMenuItem_Crop.Name = "toolStripMenuItem_Crop";
            toolStripMenuItem_Crop.Size = new System.Drawing.Size(40, 38);
            toolStripMenuItem_Crop.Click += new System.EventHandler(toolStripMenuItem_Crop_Click);
            // 
            // toolStripMenuItem_Fill
            // 
            toolStripMenuItem_Fill.AutoSize = false;
            toolStripMenuItem_Fill.Image = Properties.Resources.fill_1;
            toolStripMenuItem_Fill.Name = "toolStripMenuItem_Fill";
            toolStripMenuItem_Fill.Size = new System.Drawing.Size(40, 38);
            toolStripMenuItem_Fill.ToolTipText = "Fill";
            toolStripMenuItem_Fill.Click += new System.EventHandler(toolStripMenuItem_Fill_Click);
            // 
            // toolStripMenuItem_Fit
            // 
            toolStripMenuItem_Fit.AutoSize = false;
            toolStripMenuItem_Fit.Image = Properties.Resources.fit_window_1;
            toolStripMenuItem_Fit.Name = "toolStripMenuItem_Fit";
            toolStripMenuItem_Fit.Size = new System.Drawing.Size(40, 38);
            toolStripMenuItem_Fit.ToolTipText = "Fit";
            toolStripMenuItem_Fit.Click += new System.EventHandler(toolStripMenuItem_Fit_Click);
            // 
            // toolStripMenuItem_InsertImage
            // 
            toolStripMenuItem_InsertImage.AutoSize = false;
            toolStripMenuItem_InsertImage.AutoToolTip = true;
            toolStripMenuItem_InsertImage.BackgroundImageLayout = ImageLayout.Stretch;
            toolStripMenuItem_InsertImage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripMenuItem_InsertImage.Image = ((Image)(resources.GetObject("toolStripMenuItem_InsertImage.Image")));
            toolStripMenuItem_InsertImage.Name = "toolStripMenuItem_InsertImage";
            toolStripMenuItem_InsertImage.Padding = new System.Windows.Forms.Padding(1);
            toolStripMenuItem_InsertImage.RightToLeftAutoMirrorImage = true;
            toolStripMenuItem_InsertImage.Size = new System.Drawing.Size(40, 38);
            toolStripMenuItem_InsertImage.ToolTipText = "Insert image";
            toolStripMenuItem_InsertImage.Click += new System.EventHandler(toolStripMenuItem_InsertImage_Click);
            // 
            // toolStripMenuItem_PasteImage
            // 
            toolStripMenuItem_PasteImage.AutoSize = false;
            toolStripMenuItem_PasteImage.AutoToolTip = true;
            toolStripMenuItem_PasteImage.BackgroundImageLayout = ImageLayout.Center;
            toolStripMenuItem_PasteImage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripMenuItem_PasteImage.Image = ((Image)(resources.GetObject("toolStripMenuItem_PasteImage.Image")));
            toolStripMenuItem_PasteImage.ImageScaling = ToolStripItemImageScaling.None;
            toolStripMenuItem_PasteImage.Name = "toolStripMenuItem_PasteImage";
            toolStripMenuItem_PasteImage.Size = new System.Drawing.Size(40, 38);
            toolStripMenuItem_PasteImage.ToolTipText = "Paste image";
            toolStripMenuItem_PasteImage.Click += new System.EventHandler(toolStripMenuItem_PasteImage_Click);
            // 
            // toolStripMenuItem_Compress
            // 
            toolStripMenuItem_Compress.AutoSize = false;
            toolStripMenuItem_Compress.AutoToolTip = true;
            toolStripMenuItem_Compress.Image = Properties.Resources.compress_2;
            toolStripMenuItem_Compress.Name = "toolStripMenuItem_Compress";
            toolStripMenuItem_Compress.Size = new System.Drawing.Size(40, 38);
            toolStripMenuItem_Compress.Click += new System.EventHandler(toolStripMenuItem_Compress_Click);
            // 
            // toolStripMenuItem_RoundCorners
            // 
            toolStripMenuItem_RoundCorners.AutoSize = false;
            toolStripMenuItem_RoundCorners.Image = ((Image)(resources.GetObject("toolStripMenuItem_RoundCorners.Image")));
            toolStripMenuItem_RoundCorners.Name = "toolStripMenuItem_RoundCorners";
            toolStripMenuItem_RoundCorners.Size = new System.Drawing.Size(40, 38);
            toolStripMenuItem_RoundCorners.ToolTipText = "Round corners";
            toolStripMenuItem_RoundCorners.Click += new System.EventHandler(toolStripMenuItem_RoundCorners_Click);
            // 
            // toolStripMenuItem_Reset
            // 
            toolStripMenuItem_Reset.AutoSize = false;
            toolStripMenuItem_Reset.AutoToolTip = true;
            toolStripMenuItem_Reset.Image = Properties.Resources.Reset_1;
            toolStripMenuItem_Reset.Name = "toolStripMenuItem_Reset";
            toolStripMenuItem_Reset.Size = new System.Drawing.Size(40, 38);
            toolStripMenuItem_Reset.Click += new System.EventHandler(toolStripMenuItem_Reset_Click);
            // 
            // numericUpDown1
            // 
            numericUpDown1.Location = new System.Drawing.Point(274, 8);
            numericUpDown1.Name = "numericUpDown1";
            numericUpDown1.Size = new System.Drawing.Size(15, 20);
            numericUpDown1.TabIndex = 7;
            // 
            // numericUpDown_RoundCorners
            // 
            numericUpDown_RoundCorners.Location = new System.Drawing.Point(114, 43);
            numericUpDown_RoundCorners.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            numericUpDown_RoundCorners.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            numericUpDown_RoundCorners.Name = "numericUpDown_RoundCorners";
            numericUpDown_RoundCorners.Size = new System.Drawing.Size(36, 20);
            numericUpDown_RoundCorners.TabIndex = 8;
            numericUpDown_RoundCorners.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            numericUpDown_RoundCorners.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            numericUpDown_RoundCorners.ValueChanged += new System.EventHandler(numericUpDown_RoundCorners_ValueChanged);
            // 
            // label_RoundCornersSize
            // 
            label_RoundCornersSize.Location = new System.Drawing.Point(4, 46);
            label_RoundCornersSize.Margin = new System.Windows.Forms.Padding(0);
            label_RoundCornersSize.Name = "label_RoundCornersSize";
            label_RoundCornersSize.Size = new System.Drawing.Size(104, 13);
            label_RoundCornersSize.TabIndex = 9;
            label_RoundCornersSize.Text = "Round Corners Size:";
            label_RoundCornersSize.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // navigatorTabControl
            // 
            navigatorTabControl.AllowDrop = true;
            navigatorTabControl.AllowTabPageMove = true;
            navigatorTabControl.ClosePageButtonShowMode = DevExpress.XtraTab.ClosePageButtonShowMode.InAllTabPageHeaders;
            navigatorTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            navigatorTabControl.Location = new System.Drawing.Point(0, 425);
            navigatorTabControl.LookAndFeel.SkinName = "Metropolis";
            navigatorTabControl.LookAndFeel.UseDefaultLookAndFeel = false;
            navigatorTabControl.MultiLine = DevExpress.Utils.DefaultBoolean.False;
            navigatorTabControl.Name = "navigatorTabControl";
            navigatorTabControl.SelectedTabPage = navigatorPage;
            navigatorTabControl.ShowHeaderFocus = DevExpress.Utils.DefaultBoolean.False;
            navigatorTabControl.ShowTabHeader = DevExpress.Utils.DefaultBoolean.True;
            navigatorTabControl.Size = new System.Drawing.Size(334, 130);
            navigatorTabControl.TabIndex = 9;
            navigatorTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            navigatorPage});
            navigatorTabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(navigatorTabControl_SelectedPageChanged);
            navigatorTabControl.CloseButtonClick += new System.EventHandler(navigatorTabControl_CloseButtonClick);
            // 
            // navigatorPage
            // 
            navigatorPage.Image = Properties.Resources.mobile_icon_sitemap;
            navigatorPage.Name = "navigatorPage";
            navigatorPage.ShowCloseButton = DevExpress.Utils.DefaultBoolean.False;
            navigatorPage.Size = new System.Drawing.Size(332, 94);
            // 
            // switchDisplayPanel
            // 
            switchDisplayPanel.Controls.Add(tableLayoutPanel3);
            switchDisplayPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            switchDisplayPanel.Location = new System.Drawing.Point(0, 641);
            switchDisplayPanel.Name = "switchDisplayPanel";
            switchDisplayPanel.Size = new System.Drawing.Size(334, 20);
            switchDisplayPanel.TabIndex = 10;
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.ColumnCount = 2;
            tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel3.Controls.Add(tableLayoutPanel5, 1, 0);
            tableLayoutPanel3.Controls.Add(tableLayoutPanel4, 0, 0);
            tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.Padding = new System.Windows.Forms.Padding(3, 3, 3, 2);
            tableLayoutPanel3.RowCount = 1;
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            tableLayoutPanel3.Size = new System.Drawing.Size(334, 20);
            tableLayoutPanel3.TabIndex = 2;
            // 
            // tableLayoutPanel5
            // 
            tableLayoutPanel5.ColumnCount = 2;
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel5.Controls.Add(switchDetailsButton, 1, 0);
            tableLayoutPanel5.Controls.Add(detailsLabel, 0, 0);
            tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel5.Location = new System.Drawing.Point(167, 3);
            tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel5.Name = "tableLayoutPanel5";
            tableLayoutPanel5.RowCount = 1;
            tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            tableLayoutPanel5.Size = new System.Drawing.Size(164, 15);
            tableLayoutPanel5.TabIndex = 1;
            // 
            // switchDetailsButton
            // 
            switchDetailsButton.AutoSize = true;
            switchDetailsButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            switchDetailsButton.BackColor = Color.Gainsboro;
            switchDetailsButton.Dock = System.Windows.Forms.DockStyle.Left;
            switchDetailsButton.Location = new System.Drawing.Point(88, 0);
            switchDetailsButton.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            switchDetailsButton.MaximumSize = new System.Drawing.Size(0, 15);
            switchDetailsButton.MinimumSize = new System.Drawing.Size(0, 15);
            switchDetailsButton.Name = "switchDetailsButton";
            switchDetailsButton.OffColor = Color.Gray;
            switchDetailsButton.OnColor = Color.FromArgb(0, 169, 254);
            switchDetailsButton.Size = new System.Drawing.Size(76, 15);
            switchDetailsButton.TabIndex = 1;
            switchDetailsButton.ToggleChanged += new BRINENOR.EngineComponents.UserInterface.Controls.ToggleChangedHandler(switchDetailsButton_ToggleChanged);
            // 
            // detailsLabel
            // 
            detailsLabel.Appearance.TextOptions.Trimming = Trimming.EllipsisCharacter;
            detailsLabel.AutoEllipsis = true;
            detailsLabel.AutoSizeMode = LabelAutoSizeMode.Vertical;
            detailsLabel.Dock = System.Windows.Forms.DockStyle.Right;
            detailsLabel.Location = new System.Drawing.Point(44, 0);
            detailsLabel.Margin = new System.Windows.Forms.Padding(0, 0, 6, 0);
            detailsLabel.Name = "detailsLabel";
            detailsLabel.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
            detailsLabel.Size = new System.Drawing.Size(32, 15);
            detailsLabel.TabIndex = 0;
            detailsLabel.Text = "Details";
            detailsLabel.ToolTip = "Thumbnails";
            // 
            // tableLayoutPanel4
            // 
            tableLayoutPanel4.ColumnCount = 2;
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel4.Controls.Add(switchDisplayButton, 1, 0);
            tableLayoutPanel4.Controls.Add(thumbnailsLabel, 0, 0);
            tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel4.Location = new System.Drawing.Point(3, 3);
            tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            tableLayoutPanel4.RowCount = 1;
            tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            tableLayoutPanel4.Size = new System.Drawing.Size(164, 15);
            tableLayoutPanel4.TabIndex = 0;
            // 
            // switchDisplayButton
            // 
            switchDisplayButton.AutoSize = true;
            switchDisplayButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            switchDisplayButton.BackColor = Color.Gainsboro;
            switchDisplayButton.Dock = System.Windows.Forms.DockStyle.Left;
            switchDisplayButton.Location = new System.Drawing.Point(88, 0);
            switchDisplayButton.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            switchDisplayButton.MaximumSize = new System.Drawing.Size(0, 15);
            switchDisplayButton.MinimumSize = new System.Drawing.Size(0, 15);
            switchDisplayButton.Name = "switchDisplayButton";
            switchDisplayButton.OffColor = Color.Gray;
            switchDisplayButton.OnColor = Color.FromArgb(0, 169, 254);
            switchDisplayButton.Size = new System.Drawing.Size(76, 15);
            switchDisplayButton.TabIndex = 1;
            switchDisplayButton.ToggleChanged += new BRINENOR.EngineComponents.UserInterface.Controls.ToggleChangedHandler(switchDisplayButton_ToggleChanged);
            // 
            // thumbnailsLabel
            // 
            thumbnailsLabel.Appearance.TextOptions.Trimming = Trimming.EllipsisCharacter;
            thumbnailsLabel.AutoEllipsis = true;
            thumbnailsLabel.AutoSizeMode = LabelAutoSizeMode.Vertical;
            thumbnailsLabel.Dock = System.Windows.Forms.DockStyle.Right;
            thumbnailsLabel.Location = new System.Drawing.Point(23, 0);
            thumbnailsLabel.Margin = new System.Windows.Forms.Padding(0, 0, 6, 0);
            thumbnailsLabel.Name = "thumbnailsLabel";
            thumbnailsLabel.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
            thumbnailsLabel.Size = new System.Drawing.Size(53, 15);
            thumbnailsLabel.TabIndex = 0;
            thumbnailsLabel.Text = "Thumbnails";
            thumbnailsLabel.ToolTip = "Thumbnails";
            // 
            // folderBrowser
            // 
            folderBrowser.Title = null;
            // 
            // NavigationControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoScroll = true;
            BackColor = System.Drawing.SystemColors.Window;
            Controls.Add(navigatorTabControl);
            Controls.Add(searchExpandablePanel);
            Controls.Add(repositoryExpandablePanel);
            Controls.Add(linkedOptionsPanel);
            Controls.Add(expandablePanelImageTools);
            Controls.Add(switchDisplayPanel);
            Controls.Add(zoomBarPanel);
            Name = "NavigationControl";
            Size = new System.Drawing.Size(334, 685);
            searchExpandablePanel.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            repositoryExpandablePanel.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(zoomBarControl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(zoomBarControl)).EndInit();
            zoomBarPanel.ResumeLayout(false);
            zoomBarPanel.PerformLayout();
            treeNodeContextMenu.ResumeLayout(false);
            linkedOptionsPanel.ResumeLayout(false);
            expandablePanelImageTools.ResumeLayout(false);
            expandablePanelImageTools.PerformLayout();
            menuStrip_ImageTools.ResumeLayout(false);
            menuStrip_ImageTools.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(numericUpDown1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(numericUpDown_RoundCorners)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(navigatorTabControl)).EndInit();
            navigatorTabControl.ResumeLayout(false);
            switchDisplayPanel.ResumeLayout(false);
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel5.ResumeLayout(false);
            tableLayoutPanel5.PerformLayout();
            tableLayoutPanel4.ResumeLayout(false);
            tableLayoutPanel4.PerformLayout();
            ResumeLayout(false);
        }
    }
}
