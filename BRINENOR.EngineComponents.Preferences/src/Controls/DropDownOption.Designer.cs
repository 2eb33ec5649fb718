namespace BRINENOR.EngineComponents.Preferences.Controls
{
    using System.ComponentModel;
    partial class DropDownOption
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
            this.valuesComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.valuesComboBox.Properties)).BeginInit();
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
            this.titleLabel.TabIndex = 3;
            this.titleLabel.Text = "TITLE";
            // 
            // valuesComboBox
            // 
            this.valuesComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.valuesComboBox.Location = new System.Drawing.Point(13, 34);
            this.valuesComboBox.Name = "valuesComboBox";
            this.valuesComboBox.Properties.AllowFocused = false;
            this.valuesComboBox.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.valuesComboBox.Properties.Appearance.BorderColor = System.Drawing.Color.White;
            this.valuesComboBox.Properties.Appearance.Options.UseBackColor = true;
            this.valuesComboBox.Properties.Appearance.Options.UseBorderColor = true;
            this.valuesComboBox.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.valuesComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.valuesComboBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.valuesComboBox.Size = new System.Drawing.Size(224, 20);
            this.valuesComboBox.TabIndex = 6;
            this.valuesComboBox.SelectedIndexChanged += new System.EventHandler(this.valuesComboBox_SelectedIndexChanged);
            this.valuesComboBox.MouseEnter += new System.EventHandler(this.valuesComboBox_MouseEnter);
            this.valuesComboBox.MouseLeave += new System.EventHandler(this.valuesComboBox_MouseLeave);
            // 
            // DropDownOption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.valuesComboBox);
            this.Controls.Add(this.titleLabel);
            this.MinimumSize = new System.Drawing.Size(250, 0);
            this.Name = "DropDownOption";
            this.Padding = new System.Windows.Forms.Padding(10, 2, 10, 2);
            this.Size = new System.Drawing.Size(250, 59);
            ((System.ComponentModel.ISupportInitialize)(this.valuesComboBox.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Represents a title.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl titleLabel;

        /// <summary>
        /// Represents a combobox.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit valuesComboBox;
    }
}
