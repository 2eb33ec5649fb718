using DevExpress.Utils;
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;
using BRINENOR.EngineComponents.UserInterface.Delegates;

namespace BRINENOR.EngineComponents.UserInterface.Controls
{
    partial class SearchControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.searchTextBox = new DevExpress.XtraEditors.TextEdit();
            this.cancelPicture = new System.Windows.Forms.PictureBox();
            this.searchPicture = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.searchTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cancelPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.searchPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // searchTextBox
            // 
            this.searchTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.searchTextBox.EditValue = "Search";
            this.searchTextBox.Location = new System.Drawing.Point(20, 0);
            this.searchTextBox.MinimumSize = new System.Drawing.Size(0, 20);
            this.searchTextBox.Name = "searchTextBox";
            this.searchTextBox.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.searchTextBox.Properties.Appearance.ForeColor = System.Drawing.Color.Silver;
            this.searchTextBox.Properties.Appearance.Options.UseFont = true;
            this.searchTextBox.Properties.Appearance.Options.UseForeColor = true;
            this.searchTextBox.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.searchTextBox.Size = new System.Drawing.Size(231, 20);
            this.searchTextBox.TabIndex = 3;
            this.searchTextBox.TextChanged += new System.EventHandler(this.searchTextBox_TextChanged);
            this.searchTextBox.Enter += new System.EventHandler(this.searchTextBox_Enter);
            this.searchTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.searchTextBox_KeyUp);
            this.searchTextBox.Leave += new System.EventHandler(this.searchTextBox_Leave);
            // 
            // cancelPicture
            // 
            this.cancelPicture.Dock = System.Windows.Forms.DockStyle.Right;
            this.cancelPicture.Image = global::BRINENOR.EngineComponents.UserInterface.Properties.Resources.close;
            this.cancelPicture.Location = new System.Drawing.Point(251, 0);
            this.cancelPicture.Name = "cancelPicture";
            this.cancelPicture.Padding = new System.Windows.Forms.Padding(2);
            this.cancelPicture.Size = new System.Drawing.Size(20, 20);
            this.cancelPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.cancelPicture.TabIndex = 2;
            this.cancelPicture.TabStop = false;
            this.cancelPicture.Click += new System.EventHandler(this.cancelPicture_Click);
            // 
            // searchPicture
            // 
            this.searchPicture.Dock = System.Windows.Forms.DockStyle.Left;
            this.searchPicture.Image = global::BRINENOR.EngineComponents.UserInterface.Properties.Resources.search;
            this.searchPicture.Location = new System.Drawing.Point(0, 0);
            this.searchPicture.Name = "searchPicture";
            this.searchPicture.Padding = new System.Windows.Forms.Padding(2);
            this.searchPicture.Size = new System.Drawing.Size(20, 20);
            this.searchPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.searchPicture.TabIndex = 1;
            this.searchPicture.TabStop = false;
            // 
            // SearchControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.searchTextBox);
            this.Controls.Add(this.cancelPicture);
            this.Controls.Add(this.searchPicture);
            this.MinimumSize = new System.Drawing.Size(2, 20);
            this.Name = "SearchControl";
            this.Size = new System.Drawing.Size(271, 20);
            ((System.ComponentModel.ISupportInitialize)(this.searchTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cancelPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.searchPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private PictureBox searchPicture;
        private PictureBox cancelPicture;
        private TextEdit searchTextBox;
    }
}
