namespace BRINENOR.EngineComponents.UserInterface.Dialogs {
    using BRINENOR.EngineComponents.Configurations.Application.Languages;
    using BRINENOR.EngineComponents.Configurations.Enums;

    partial class PowerAdminNotification {
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.LabelControl messageLabel;

        protected override void Dispose (bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent () {
            this.messageLabel = new DevExpress.XtraEditors.LabelControl();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.messageLabel.Appearance.ForeColor = System.Drawing.Color.White;
            this.messageLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.messageLabel.AutoEllipsis = true;
            this.messageLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.messageLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.messageLabel.Location = new System.Drawing.Point(0, 0);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Padding = new System.Windows.Forms.Padding(10);
            this.messageLabel.Size = new System.Drawing.Size(200, 30);
            this.messageLabel.TabIndex = 1;
            this.messageLabel.Text = "Master Content";
            // 
            // PowerAdminNotification
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(169)))), ((int)(((byte)(254)))));
            this.ClientSize = new System.Drawing.Size(200, 30);
            this.Controls.Add(this.messageLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximumSize = new System.Drawing.Size(400, 30);
            this.MinimumSize = new System.Drawing.Size(200, 30);
            this.Name = "PowerAdminNotification";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "PowerAdminNotification";
            this.ResumeLayout(false);
        }
    }
}
