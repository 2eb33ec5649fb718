namespace BRINENOR.EngineComponents.Preferences.Controls
{
    using System.ComponentModel;

    partial class ColorPickerOption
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
            this.components = new System.ComponentModel.Container();
            this.titleLabel = new DevExpress.XtraEditors.LabelControl();
            this.valueColorPicker = new BRINENOR.EngineComponents.ColorPicker.OfficeColorPicker(this.components);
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
            // valueColorPicker
            // 
            this.valueColorPicker.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.valueColorPicker.Color = System.Drawing.Color.Black;
            this.valueColorPicker.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.valueColorPicker.DropDownHeight = 1;
            this.valueColorPicker.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.valueColorPicker.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.valueColorPicker.FormattingEnabled = true;
            this.valueColorPicker.IntegralHeight = false;
            this.valueColorPicker.Items.AddRange(new object[] {
            "Color"});
            this.valueColorPicker.Location = new System.Drawing.Point(13, 34);
            this.valueColorPicker.Name = "valueColorPicker";
            this.valueColorPicker.Size = new System.Drawing.Size(224, 21);
            this.valueColorPicker.TabIndex = 5;
            this.valueColorPicker.SelectedColorChanged += new System.EventHandler(this.valueColorPicker_SelectedColorChanged);
            // 
            // ColorPickerOption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.valueColorPicker);
            this.Controls.Add(this.titleLabel);
            this.MinimumSize = new System.Drawing.Size(250, 0);
            this.Name = "ColorPickerOption";
            this.Padding = new System.Windows.Forms.Padding(10, 2, 10, 2);
            this.Size = new System.Drawing.Size(250, 60);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Represents a LabelControl title
        /// </summary>
        private DevExpress.XtraEditors.LabelControl titleLabel;

        /// <summary>
        /// Represents a color picker
        /// </summary>
        private ColorPicker.OfficeColorPicker valueColorPicker;   

        #endregion
    }
}
