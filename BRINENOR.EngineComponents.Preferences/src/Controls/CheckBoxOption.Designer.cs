namespace BRINENOR.EngineComponents.Preferences.Controls
{
    using System.ComponentModel;
    partial class CheckBoxOption
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
            this.titleLabel = new DevExpress.XtraEditors.LabelControl();
            this.valueCheckBox = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.valueCheckBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // titleLabel
            // 
            this.titleLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.titleLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.titleLabel.Appearance.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.titleLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.titleLabel.LineColor = System.Drawing.SystemColors.MenuHighlight;
            this.titleLabel.LineLocation = DevExpress.XtraEditors.LineLocation.Right;
            this.titleLabel.LineOrientation = DevExpress.XtraEditors.LabelLineOrientation.Horizontal;
            this.titleLabel.LineVisible = true;
            this.titleLabel.Location = new System.Drawing.Point(13, 5);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.ShowLineShadow = false;
            this.titleLabel.Size = new System.Drawing.Size(224, 23);
            this.titleLabel.TabIndex = 0;
            this.titleLabel.Text = "TITLE";
            // 
            // valueCheckBox
            // 
            this.valueCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.valueCheckBox.Location = new System.Drawing.Point(13, 34);
            this.valueCheckBox.Name = "valueCheckBox";
            this.valueCheckBox.Properties.AllowFocused = false;
            this.valueCheckBox.Properties.Caption = "Check box description";
            this.valueCheckBox.Properties.FullFocusRect = true;
            this.valueCheckBox.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.valueCheckBox.Size = new System.Drawing.Size(224, 19);
            this.valueCheckBox.TabIndex = 1;
            this.valueCheckBox.CheckedChanged += new System.EventHandler(this.valueCheckBox_CheckedChanged);
            // 
            // CheckBoxOption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.valueCheckBox);
            this.Controls.Add(this.titleLabel);
            this.MinimumSize = new System.Drawing.Size(250, 0);
            this.Name = "CheckBoxOption";
            this.Padding = new System.Windows.Forms.Padding(10, 2, 10, 2);
            this.Size = new System.Drawing.Size(250, 58);
            ((System.ComponentModel.ISupportInitialize)(this.valueCheckBox.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Represents a title label.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl titleLabel;

        /// <summary>
        /// It is a check (selectable) box.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit valueCheckBox;
    }
}
