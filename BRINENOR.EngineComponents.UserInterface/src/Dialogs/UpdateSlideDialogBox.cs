/*
 * Shows a modal prompt that asks how to handle a slide whose source was modified, and returns the
 * choice as a PPUpdateType. ShowBox builds a new form, puts the slide name in the title bar and
 * blocks in ShowDialog. Each menu handler writes a PPUpdateType into the static dialogResult field
 * and then disposes the form, which ends the modal loop. ShowBox then returns that field. The
 * result lives in a static field rather than on the form because the form is already disposed by
 * the time ShowBox reads it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.UserInterface.Properties;



namespace BRINENOR.EngineComponents.UserInterface.Dialogs
{
    /// <summary>
    /// Update and Yes to All each open a submenu with a keep-source option and a use-theme option.
    /// No to All, Unlink, Skip, Delete and Delete All close the box directly.
    /// </summary>
    public class UpdateSlideDialogBox : Form
    {
        #region Private Fields

        /// <summary>
        /// Static, so it keeps the last choice across calls. ShowBox resets it to Skip before
        /// showing a new box.
        /// </summary>
        private static PPUpdateType dialogResult;        
        /// <summary>
        /// Holds only the latest box, which is already disposed once ShowBox returns.
        /// </summary>
        private static UpdateSlideDialogBox newUpdateDialogBox;

        /// <summary>
        /// Designer-created controls: a white label on top and a bottom-docked panel that holds the
        /// menu strip used as a row of buttons.
        /// </summary>
        private Panel panel1;
        private TableLayoutPanel tableLayoutPanel1;
        private Label textLabel;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem updateToolStripMenuItem;
        private ToolStripMenuItem yesToAllToolStripMenuItem;
        private ToolStripMenuItem noToAllToolStripMenuItem;
        private ToolStripMenuItem unlinkToolStripMenuItem;
        private ToolStripMenuItem skipToolStripMenuItem;
        private ToolStripMenuItem keepSourceFormatingToolStripMenuItem;
        private ToolStripMenuItem useDestinationThemeToolStripMenuItem;
        private ToolStripMenuItem keepSourceFormatingToolStripMenuItem1;
        private ToolStripMenuItem useDestinationThemeToolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItemDelete;
        private ToolStripMenuItem toolStripMenuItemDeleteAll;
        /// <summary>
        /// Dispose(bool) disposes this container only when it is not null.
        /// </summary>
        private IContainer components = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Private, so instances come only from ShowBox.
        /// </summary>
        private UpdateSlideDialogBox()
        {
            InitializeComponent();
            SetControlsNames();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Disposing the form ends the modal ShowDialog loop, so this is how every choice closes
        /// the box; no DialogResult is set. The IsDisposed check stops a second call from disposing
        /// twice.
        /// </summary>
        private void CloseDialog()
        {
            if (!IsDisposed)
            {
                Dispose();
            }
        }

        /// <summary>
        /// Show Dialog Box
        /// </summary>
        public static PPUpdateType ShowBox(string slideName)
        {
            // Each call builds a fresh form because the previous one was disposed on close.
            // ShowDialog blocks until a menu handler disposes the form, and the slide name becomes
            // the window title.
            dialogResult = new PPUpdateType()
            {
                UpdatetType = UpdateType.SkipSlide,
                KeepSourceFormated = true
            };
            newUpdateDialogBox = new UpdateSlideDialogBox();
            // Setting Text here replaces the designer title, "Update content", with the slide
            // name.
            newUpdateDialogBox.Text = slideName;
            newUpdateDialogBox.ShowDialog();
            // Returns whatever value the last handler wrote. If the form closes without any
            // handler running, this is still the SkipSlide default.
            return dialogResult;
        }

        /// <summary>
        /// Runs after InitializeComponent so the localized texts replace the designer defaults. The
        /// Update and Yes to All submenus share the same two text keys.
        /// </summary>
        private void SetControlsNames()
        {
            // The label text and the two formatting-submenu labels come from the DialogBox group.
            // The top-level buttons come from DocumentShopper, except Delete and Delete All, which
            // also use DialogBox.
            textLabel.Text = Language.CurrentLanguage(ShopperType.DialogBox, "SSUpdateDialog_Text");
            updateToolStripMenuItem.Text = Language.CurrentLanguage(ShopperType.DocumentShopper, "CMUpdateDialog_UpdateButton");
            yesToAllToolStripMenuItem.Text = Language.CurrentLanguage(ShopperType.DocumentShopper, "CMUpdateDialog_YesToAllButton");
            noToAllToolStripMenuItem.Text = Language.CurrentLanguage(ShopperType.DocumentShopper, "CMUpdateDialog_NoToAllButton");
            unlinkToolStripMenuItem.Text = Language.CurrentLanguage(ShopperType.DocumentShopper, "CMUpdateDialog_UnlinkButton");
            skipToolStripMenuItem.Text = Language.CurrentLanguage(ShopperType.DocumentShopper, "CMUpdateDialog_SkipButton");
            keepSourceFormatingToolStripMenuItem.Text = Language.CurrentLanguage(ShopperType.DialogBox, "SSUpdateDialog_KeepSource");
            keepSourceFormatingToolStripMenuItem1.Text = Language.CurrentLanguage(ShopperType.DialogBox, "SSUpdateDialog_KeepSource");
            useDestinationThemeToolStripMenuItem.Text = Language.CurrentLanguage(ShopperType.DialogBox, "SSUpdateDialog_UseTheme");
            useDestinationThemeToolStripMenuItem1.Text = Language.CurrentLanguage(ShopperType.DialogBox, "SSUpdateDialog_UseTheme");
            toolStripMenuItemDelete.Text = Language.CurrentLanguage(ShopperType.DialogBox, "CMUpdateDialog_btnDelete");
            toolStripMenuItemDeleteAll.Text = Language.CurrentLanguage(ShopperType.DialogBox, "CMUpdateDialog_btnDeleteAll");

        }

        /// <summary>
        /// Update and Yes to All have no click handler of their own; only their two submenu
        /// entries, keep source or use theme, close the box.
        /// </summary>
        private void keepSourceFormatingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Update, then keep source formatting, maps to SingleSlide with KeepSourceFormated set
            // to true.
            dialogResult = new PPUpdateType()
            {
                UpdatetType = UpdateType.SingleSlide,
                KeepSourceFormated = true
            };
            CloseDialog();
        }

        private void useDestinationThemeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same as the Update handler above, but KeepSourceFormated is false, so the caller
            // gets a request to apply the destination theme.
            dialogResult = new PPUpdateType()
            {
                UpdatetType = UpdateType.SingleSlide,
                KeepSourceFormated = false
            };
            CloseDialog();
        }

        private void keepSourceFormatingToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // The submenu items ending in 1 belong to Yes to All, so they map to AllSlide instead
            // of SingleSlide.
            dialogResult = new PPUpdateType()
            {
                UpdatetType = UpdateType.AllSlide,
                KeepSourceFormated = true
            };
            CloseDialog();
        }

        private void useDestinationThemeToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Yes to All, then use destination theme, maps to AllSlide with KeepSourceFormated set
            // to false.
            dialogResult = new PPUpdateType()
            {
                UpdatetType = UpdateType.AllSlide,
                KeepSourceFormated = false
            };
            CloseDialog();

        }

        /// <summary>
        /// Choices that offer no formatting option still set KeepSourceFormated to true.
        /// </summary>
        private void noToAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            dialogResult = new PPUpdateType()
            {
                UpdatetType = UpdateType.NoToAll,
                KeepSourceFormated = true
            };  
            CloseDialog();
        }

        /// <summary>
        /// Unlink maps to UpdateType.Unlink, with no formatting choice.
        /// </summary>
        private void unlinkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            dialogResult = new PPUpdateType()
            {
                UpdatetType = UpdateType.Unlink,
                KeepSourceFormated = true
            };
            CloseDialog();
        }

        private void skipToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Gives the same value that ShowBox sets before showing the box, so the caller cannot
            // tell an explicit Skip apart from a close that runs no handler.
            dialogResult = new PPUpdateType()
            {
                UpdatetType = UpdateType.SkipSlide,
                KeepSourceFormated = true
            };     
            CloseDialog();
        }

        private void toolStripMenuItemDelete_Click(object sender, EventArgs e)
        {
            // Delete maps to UpdateType.Delete.
            dialogResult = new PPUpdateType()
            {
                UpdatetType = UpdateType.Delete,
                KeepSourceFormated = true
            };
            CloseDialog();
        }

        private void toolStripMenuItemDeleteAll_Click(object sender, EventArgs e)
        {
            // Delete All maps to UpdateType.DeleteAllUnlinked.
            dialogResult = new PPUpdateType()
            {
                UpdatetType = UpdateType.DeleteAllUnlinked,
                KeepSourceFormated = true
            };
            CloseDialog();
        }
        #endregion  

        #region Designer

        /// <summary>
        /// CloseDialog's call to Dispose() reaches this override. It frees the component container
        /// and then lets the base Form tear down the window, which is what returns control from
        /// ShowDialog in ShowBox.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ControlBox is off, so the window shows no close button and the menu is the intended way
        /// out.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UpdateSlideDialogBox));
            this.panel1 = new Panel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.menuStrip1 = new MenuStrip();
            this.updateToolStripMenuItem = new ToolStripMenuItem();
            this.keepSourceFormatingToolStripMenuItem = new ToolStripMenuItem();
            this.useDestinationThemeToolStripMenuItem = new ToolStripMenuItem();
            this.yesToAllToolStripMenuItem = new ToolStripMenuItem();
            this.keepSourceFormatingToolStripMenuItem1 = new ToolStripMenuItem();
            this.useDestinationThemeToolStripMenuItem1 = new ToolStripMenuItem();
            this.noToAllToolStripMenuItem = new ToolStripMenuItem();
            this.unlinkToolStripMenuItem = new ToolStripMenuItem();
            this.skipToolStripMenuItem = new ToolStripMenuItem();
            this.textLabel = new Label();
            this.toolStripMenuItemDelete = new ToolStripMenuItem();
            this.toolStripMenuItemDeleteAll = new ToolStripMenuItem();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = SystemColors.Control;
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 75);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new Padding(8);
            this.panel1.Size = new Size(431, 42);
            this.panel1.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel1.Controls.Add(this.menuStrip1, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(8, 8);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new Size(415, 26);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // menuStrip1
            // 
            this.menuStrip1.AutoSize = false;
            this.menuStrip1.Dock = DockStyle.Left;
            this.menuStrip1.Font = new Font("Segoe UI", 9F);
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
                this.updateToolStripMenuItem,
                this.yesToAllToolStripMenuItem,
                this.noToAllToolStripMenuItem,
                this.unlinkToolStripMenuItem,
                this.skipToolStripMenuItem,
                this.toolStripMenuItemDelete,
                this.toolStripMenuItemDeleteAll});
            this.menuStrip1.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = ToolStripRenderMode.System;
            this.menuStrip1.Size = new Size(415, 26);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // updateToolStripMenuItem
            // 
            this.updateToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.keepSourceFormatingToolStripMenuItem,
                this.useDestinationThemeToolStripMenuItem});
            this.updateToolStripMenuItem.Name = "updateToolStripMenuItem";
            this.updateToolStripMenuItem.Size = new Size(57, 22);
            this.updateToolStripMenuItem.Text = "Update";
            // 
            // keepSourceFormatingToolStripMenuItem
            // 
            this.keepSourceFormatingToolStripMenuItem.Name = "keepSourceFormatingToolStripMenuItem";
            this.keepSourceFormatingToolStripMenuItem.Size = new Size(194, 22);
            this.keepSourceFormatingToolStripMenuItem.Text = "Keep source formating";
            this.keepSourceFormatingToolStripMenuItem.Click += new EventHandler(this.keepSourceFormatingToolStripMenuItem_Click);
            // 
            // useDestinationThemeToolStripMenuItem
            // 
            this.useDestinationThemeToolStripMenuItem.Name = "useDestinationThemeToolStripMenuItem";
            this.useDestinationThemeToolStripMenuItem.Size = new Size(194, 22);
            this.useDestinationThemeToolStripMenuItem.Text = "Use destination theme";
            this.useDestinationThemeToolStripMenuItem.Click += new EventHandler(this.useDestinationThemeToolStripMenuItem_Click);
            // 
            // yesToAllToolStripMenuItem
            // 
            this.yesToAllToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.keepSourceFormatingToolStripMenuItem1,
                this.useDestinationThemeToolStripMenuItem1});
            this.yesToAllToolStripMenuItem.Name = "yesToAllToolStripMenuItem";
            this.yesToAllToolStripMenuItem.Size = new Size(68, 22);
            this.yesToAllToolStripMenuItem.Text = "Yes to All";
            // 
            // keepSourceFormatingToolStripMenuItem1
            // 
            this.keepSourceFormatingToolStripMenuItem1.Name = "keepSourceFormatingToolStripMenuItem1";
            this.keepSourceFormatingToolStripMenuItem1.Size = new Size(194, 22);
            this.keepSourceFormatingToolStripMenuItem1.Text = "Keep source formating";
            this.keepSourceFormatingToolStripMenuItem1.Click += new EventHandler(this.keepSourceFormatingToolStripMenuItem1_Click);
            // 
            // useDestinationThemeToolStripMenuItem1
            // 
            this.useDestinationThemeToolStripMenuItem1.Name = "useDestinationThemeToolStripMenuItem1";
            this.useDestinationThemeToolStripMenuItem1.Size = new Size(194, 22);
            this.useDestinationThemeToolStripMenuItem1.Text = "Use destination theme";
            this.useDestinationThemeToolStripMenuItem1.Click += new EventHandler(this.useDestinationThemeToolStripMenuItem1_Click);
            // 
            // noToAllToolStripMenuItem
            // 
            this.noToAllToolStripMenuItem.Name = "noToAllToolStripMenuItem";
            this.noToAllToolStripMenuItem.Size = new Size(66, 22);
            this.noToAllToolStripMenuItem.Text = "No to All";
            this.noToAllToolStripMenuItem.Click += new EventHandler(this.noToAllToolStripMenuItem_Click);
            // 
            // unlinkToolStripMenuItem
            // 
            this.unlinkToolStripMenuItem.Name = "unlinkToolStripMenuItem";
            this.unlinkToolStripMenuItem.Size = new Size(53, 22);
            this.unlinkToolStripMenuItem.Text = "Unlink";
            this.unlinkToolStripMenuItem.Click += new EventHandler(this.unlinkToolStripMenuItem_Click);
            // 
            // skipToolStripMenuItem
            // 
            this.skipToolStripMenuItem.Name = "skipToolStripMenuItem";
            this.skipToolStripMenuItem.Size = new Size(41, 22);
            this.skipToolStripMenuItem.Text = "Skip";
            this.skipToolStripMenuItem.Click += new EventHandler(this.skipToolStripMenuItem_Click);
            // 
            // textLabel
            // 
            this.textLabel.AutoEllipsis = true;
            this.textLabel.BackColor = Color.White;
            this.textLabel.Dock = DockStyle.Fill;
            this.textLabel.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.textLabel.Image = Resources.info;
            this.textLabel.ImageAlign = ContentAlignment.MiddleLeft;
            this.textLabel.Location = new Point(0, 0);
            this.textLabel.Name = "textLabel";
            this.textLabel.Padding = new Padding(10);
            this.textLabel.Size = new Size(431, 75);
            this.textLabel.TabIndex = 2;
            this.textLabel.Text = "Source slide was modified.\r\nUpdate slide?";
            this.textLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // toolStripMenuItemDelete
            // 
            this.toolStripMenuItemDelete.Name = "toolStripMenuItemDelete";
            this.toolStripMenuItemDelete.Size = new Size(52, 22);
            this.toolStripMenuItemDelete.Text = "Delete";
            this.toolStripMenuItemDelete.Click += new EventHandler(this.toolStripMenuItemDelete_Click);
            // 
            // toolStripMenuItemDeleteAll
            // 
            this.toolStripMenuItemDeleteAll.Name = "toolStripMenuItemDeleteAll";
            this.toolStripMenuItemDeleteAll.Size = new Size(69, 22);
            this.toolStripMenuItemDeleteAll.Text = "Delete All";
            this.toolStripMenuItemDeleteAll.Click += new EventHandler(this.toolStripMenuItemDeleteAll_Click);
            // 
            // UpdateSlideDialogBox
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(431, 117);
            this.ControlBox = false;
            this.Controls.Add(this.textLabel);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateSlideDialogBox";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Update content";
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
