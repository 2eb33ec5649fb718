namespace BRINENOR.EngineComponents.UserInterface.Dialogs {
    using BRINENOR.EngineComponents.Configurations.Application.Languages;
    using BRINENOR.EngineComponents.Configurations.Enums;

    partial class LoadingNotification {
        ///<summary>
        /// Required designer variable.
        ///</summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.LabelControl messageLabel;
        private System.Windows.Forms.PictureBox loaderPictureBox;

        ///<summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        ///</summary>
        private void InitializeComponent () {
            this.messageLabel = new DevExpress.XtraEditors.LabelControl();
            this.loaderPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.loaderPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.messageLabel.Appearance.ForeColor = System.Drawing.Color.White;
            this.messageLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.messageLabel.AutoEllipsis = true;
            this.messageLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.messageLabel.Dock = System.Windows.Forms.DockStyle.Right;
            this.messageLabel.Location = new System.Drawing.Point(74, 0);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Padding = new System.Windows.Forms.Padding(10);
            this.messageLabel.Size = new System.Drawing.Size(176, 30);
            this.messageLabel.TabIndex = 1;
            this.messageLabel.Text = "Please wait";
            // 
            // loaderPictureBox
            // 
            this.loaderPictureBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.loaderPictureBox.Image = global::BRINENOR.EngineComponents.UserInterface.Properties.Resources.image_2;
            this.loaderPictureBox.Location = new System.Drawing.Point(0, 0);
            this.loaderPictureBox.Name = "loaderPictureBox";
            this.loaderPictureBox.Size = new System.Drawing.Size(95, 30);
            this.loaderPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.loaderPictureBox.TabIndex = 2;
            this.loaderPictureBox.TabStop = false;
            // 
            // LoadingNotification
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(169)))), ((int)(((byte)(254)))));
            this.ClientSize = new System.Drawing.Size(250, 30);
            this.Controls.Add(this.loaderPictureBox);
            this.Controls.Add(this.messageLabel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximumSize = new System.Drawing.Size(400, 30);
            this.MinimumSize = new System.Drawing.Size(250, 30);
            this.Name = "LoadingNotification";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "LoadingNotification";
            ((System.ComponentModel.ISupportInitialize)(this.loaderPictureBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
