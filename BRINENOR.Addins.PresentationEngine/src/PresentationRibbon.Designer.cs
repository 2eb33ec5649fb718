namespace BRINENOR.Addins.PresentationEngine
{
    partial class PresentationRibbon : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public PresentationRibbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.PPEngineTab = this.Factory.CreateRibbonTab();
            this.designToolsGroup = this.Factory.CreateRibbonGroup();
            this.updatesGroup = this.Factory.CreateRibbonGroup();
            this.suiteGroup = this.Factory.CreateRibbonGroup();
            this.group1 = this.Factory.CreateRibbonGroup();
            this.threadCB = this.Factory.CreateRibbonCheckBox();
            this.slideShopperToggleBtn = this.Factory.CreateRibbonToggleButton();
            this.imageShopperToggleBtnOLD = this.Factory.CreateRibbonToggleButton();
            this.imageShopperToggleBtn = this.Factory.CreateRibbonSplitButton();
            this.buttonCrop = this.Factory.CreateRibbonButton();
            this.buttonFill = this.Factory.CreateRibbonButton();
            this.buttonFit = this.Factory.CreateRibbonButton();
            this.buttonInsert = this.Factory.CreateRibbonButton();
            this.buttonPaste = this.Factory.CreateRibbonButton();
            this.buttonCompress = this.Factory.CreateRibbonButton();
            this.buttonRoundCorners = this.Factory.CreateRibbonButton();
            this.buttonReset = this.Factory.CreateRibbonButton();
            this.revertToOriginalBtn = this.Factory.CreateRibbonButton();
            this.checkForUpdatesBtn = this.Factory.CreateRibbonButton();
            this.refreshRepositoriesBtn = this.Factory.CreateRibbonButton();
            this.settingsBtn = this.Factory.CreateRibbonButton();
            this.aboutBtn = this.Factory.CreateRibbonButton();
            this.button1 = this.Factory.CreateRibbonButton();
            this.PPEngineTab.SuspendLayout();
            this.designToolsGroup.SuspendLayout();
            this.updatesGroup.SuspendLayout();
            this.suiteGroup.SuspendLayout();
            this.group1.SuspendLayout();
            // 
            // PPEngineTab
            // 
            this.PPEngineTab.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.PPEngineTab.ControlId.OfficeId = "TabHome";
            this.PPEngineTab.Groups.Add(this.designToolsGroup);
            this.PPEngineTab.Groups.Add(this.updatesGroup);
            this.PPEngineTab.Groups.Add(this.suiteGroup);
            this.PPEngineTab.Groups.Add(this.group1);
            this.PPEngineTab.Label = "TabHome";
            this.PPEngineTab.Name = "PPEngineTab";
            // 
            // designToolsGroup
            // 
            this.designToolsGroup.Items.Add(this.slideShopperToggleBtn);
            this.designToolsGroup.Items.Add(this.imageShopperToggleBtnOLD);
            this.designToolsGroup.Items.Add(this.imageShopperToggleBtn);
            this.designToolsGroup.Label = "Design Tools";
            this.designToolsGroup.Name = "designToolsGroup";
            // 
            // updatesGroup
            // 
            this.updatesGroup.Items.Add(this.revertToOriginalBtn);
            this.updatesGroup.Items.Add(this.checkForUpdatesBtn);
            this.updatesGroup.Items.Add(this.refreshRepositoriesBtn);
            this.updatesGroup.Label = "Updates";
            this.updatesGroup.Name = "updatesGroup";
            this.updatesGroup.Visible = false;
            // 
            // suiteGroup
            // 
            this.suiteGroup.Items.Add(this.settingsBtn);
            this.suiteGroup.Items.Add(this.aboutBtn);
            this.suiteGroup.Label = "BRINENOR Suite";
            this.suiteGroup.Name = "suiteGroup";
            this.suiteGroup.Visible = false;
            // 
            // group1
            // 
            this.group1.Items.Add(this.threadCB);
            this.group1.Items.Add(this.button1);
            this.group1.Label = "group1";
            this.group1.Name = "group1";
            // 
            // threadCB
            // 
            this.threadCB.Label = "Delay";
            this.threadCB.Name = "threadCB";
            // 
            // slideShopperToggleBtn
            // 
            this.slideShopperToggleBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.slideShopperToggleBtn.Image = global::BRINENOR.Addins.PresentationEngine.Properties.Resources.SlideShopper;
            this.slideShopperToggleBtn.Label = "Load SlideShopper";
            this.slideShopperToggleBtn.Name = "slideShopperToggleBtn";
            this.slideShopperToggleBtn.ShowImage = true;
            // 
            // imageShopperToggleBtnOLD
            // 
            this.imageShopperToggleBtnOLD.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.imageShopperToggleBtnOLD.Image = global::BRINENOR.Addins.PresentationEngine.Properties.Resources.image_shopper;
            this.imageShopperToggleBtnOLD.Label = "Load ImageShopper";
            this.imageShopperToggleBtnOLD.Name = "imageShopperToggleBtnOLD";
            this.imageShopperToggleBtnOLD.ShowImage = true;
            // 
            // imageShopperToggleBtn
            // 
            this.imageShopperToggleBtn.ButtonType = Microsoft.Office.Tools.Ribbon.RibbonButtonType.ToggleButton;
            this.imageShopperToggleBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.imageShopperToggleBtn.Image = global::BRINENOR.Addins.PresentationEngine.Properties.Resources.image_shopper;
            this.imageShopperToggleBtn.Items.Add(this.buttonCrop);
            this.imageShopperToggleBtn.Items.Add(this.buttonFill);
            this.imageShopperToggleBtn.Items.Add(this.buttonFit);
            this.imageShopperToggleBtn.Items.Add(this.buttonInsert);
            this.imageShopperToggleBtn.Items.Add(this.buttonPaste);
            this.imageShopperToggleBtn.Items.Add(this.buttonCompress);
            this.imageShopperToggleBtn.Items.Add(this.buttonRoundCorners);
            this.imageShopperToggleBtn.Items.Add(this.buttonReset);
            this.imageShopperToggleBtn.Label = "Load ImageShopper";
            this.imageShopperToggleBtn.Name = "imageShopperToggleBtn";
            // 
            // buttonCrop
            // 
            this.buttonCrop.Image = global::BRINENOR.Addins.PresentationEngine.Properties.Resources.crop_1;
            this.buttonCrop.Label = "Crop";
            this.buttonCrop.Name = "buttonCrop";
            this.buttonCrop.ShowImage = true;
            // 
            // buttonFill
            // 
            this.buttonFill.Image = global::BRINENOR.Addins.PresentationEngine.Properties.Resources.fill_1;
            this.buttonFill.Label = "Fill";
            this.buttonFill.Name = "buttonFill";
            this.buttonFill.ShowImage = true;
            // 
            // buttonFit
            // 
            this.buttonFit.Image = global::BRINENOR.Addins.PresentationEngine.Properties.Resources.fit_window_1;
            this.buttonFit.Label = "Fit";
            this.buttonFit.Name = "buttonFit";
            this.buttonFit.ShowImage = true;
            // 
            // buttonInsert
            // 
            this.buttonInsert.Image = global::BRINENOR.Addins.PresentationEngine.Properties.Resources.toolStripMenuItem_InsertImage_Image;
            this.buttonInsert.Label = "Insert";
            this.buttonInsert.Name = "buttonInsert";
            this.buttonInsert.ShowImage = true;
            // 
            // buttonPaste
            // 
            this.buttonPaste.Image = global::BRINENOR.Addins.PresentationEngine.Properties.Resources.toolStripMenuItem_PasteImage_Image;
            this.buttonPaste.Label = "Paste";
            this.buttonPaste.Name = "buttonPaste";
            this.buttonPaste.ShowImage = true;
            // 
            // buttonCompress
            // 
            this.buttonCompress.Image = global::BRINENOR.Addins.PresentationEngine.Properties.Resources.compress_1;
            this.buttonCompress.Label = "Compress";
            this.buttonCompress.Name = "buttonCompress";
            this.buttonCompress.ShowImage = true;
            // 
            // buttonRoundCorners
            // 
            this.buttonRoundCorners.Image = global::BRINENOR.Addins.PresentationEngine.Properties.Resources.toolStripMenuItem_RoundCorners_Image;
            this.buttonRoundCorners.Label = "RoundCorners";
            this.buttonRoundCorners.Name = "buttonRoundCorners";
            this.buttonRoundCorners.ShowImage = true;
            // 
            // buttonReset
            // 
            this.buttonReset.Image = global::BRINENOR.Addins.PresentationEngine.Properties.Resources.Reset_1;
            this.buttonReset.Label = "Reset";
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.ShowImage = true;
            // 
            // revertToOriginalBtn
            // 
            this.revertToOriginalBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.revertToOriginalBtn.Image = global::BRINENOR.Addins.PresentationEngine.Properties.Resources.flute_reload;
            this.revertToOriginalBtn.Label = "Revert to original";
            this.revertToOriginalBtn.Name = "revertToOriginalBtn";
            this.revertToOriginalBtn.ShowImage = true;
            this.revertToOriginalBtn.SuperTip = "Reverts the content of the current slide to the original state.";
            // 
            // checkForUpdatesBtn
            // 
            this.checkForUpdatesBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.checkForUpdatesBtn.Image = global::BRINENOR.Addins.PresentationEngine.Properties.Resources.Load_Xml_icon;
            this.checkForUpdatesBtn.Label = "Check for updates";
            this.checkForUpdatesBtn.Name = "checkForUpdatesBtn";
            this.checkForUpdatesBtn.ShowImage = true;
            this.checkForUpdatesBtn.SuperTip = "Checks if updates are available for presentation slides.";
            // 
            // refreshRepositoriesBtn
            // 
            this.refreshRepositoriesBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.refreshRepositoriesBtn.Image = global::BRINENOR.Addins.PresentationEngine.Properties.Resources.flute_refresh1;
            this.refreshRepositoriesBtn.Label = "Sync repositories";
            this.refreshRepositoriesBtn.Name = "refreshRepositoriesBtn";
            this.refreshRepositoriesBtn.ShowImage = true;
            this.refreshRepositoriesBtn.SuperTip = "Refresh all repositories to get latest modifications.";
            // 
            // settingsBtn
            // 
            this.settingsBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.settingsBtn.Image = global::BRINENOR.Addins.PresentationEngine.Properties.Resources.Setting_icon;
            this.settingsBtn.Label = "Settings";
            this.settingsBtn.Name = "settingsBtn";
            this.settingsBtn.ShowImage = true;
            // 
            // aboutBtn
            // 
            this.aboutBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.aboutBtn.Image = global::BRINENOR.Addins.PresentationEngine.Properties.Resources.weblogo_bomaerke;
            this.aboutBtn.Label = "About BRINENOR Engine";
            this.aboutBtn.Name = "aboutBtn";
            this.aboutBtn.ShowImage = true;
            // 
            // button1
            // 
            this.button1.Label = "Auto shape";
            this.button1.Name = "button1";
            // 
            // PresentationRibbon
            // 
            this.Name = "PresentationRibbon";
            this.RibbonType = "Microsoft.PowerPoint.Presentation";
            this.Tabs.Add(this.PPEngineTab);
            this.Close += new System.EventHandler(this.PresentationRibbon_Close);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.PresentationRibbon_Load);
            this.PPEngineTab.ResumeLayout(false);
            this.PPEngineTab.PerformLayout();
            this.designToolsGroup.ResumeLayout(false);
            this.designToolsGroup.PerformLayout();
            this.updatesGroup.ResumeLayout(false);
            this.updatesGroup.PerformLayout();
            this.suiteGroup.ResumeLayout(false);
            this.suiteGroup.PerformLayout();
            this.group1.ResumeLayout(false);
            this.group1.PerformLayout();

        }

        #endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonGroup designToolsGroup;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup updatesGroup;
        internal Microsoft.Office.Tools.Ribbon.RibbonToggleButton slideShopperToggleBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup suiteGroup;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton aboutBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton revertToOriginalBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton checkForUpdatesBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton settingsBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton refreshRepositoriesBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonTab PPEngineTab;
        internal Microsoft.Office.Tools.Ribbon.RibbonToggleButton imageShopperToggleBtnOLD;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton button1;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox threadCB;
        internal Microsoft.Office.Tools.Ribbon.RibbonSplitButton imageShopperToggleBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton buttonCrop;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton buttonFill;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton buttonFit;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton buttonInsert;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton buttonPaste;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton buttonCompress;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton buttonRoundCorners;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton buttonReset;
    }

    partial class ThisRibbonCollection
    {
        internal PresentationRibbon PresentationRibbon
        {
            get { return this.GetRibbon<PresentationRibbon>(); }
        }
    }
}
