using System.Drawing;

namespace BRINENOR.EngineComponents.UserInterface.Dialogs
{
    partial class LoadingDialogBox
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.loadingMessageLbl = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // loadingMessageLbl
            // 
            this.loadingMessageLbl.BackColor = System.Drawing.SystemColors.Control;
            this.loadingMessageLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.loadingMessageLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.loadingMessageLbl.Image = global::BRINENOR.EngineComponents.UserInterface.Properties.Resources.loading_icon;
            this.loadingMessageLbl.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.loadingMessageLbl.Location = new System.Drawing.Point(1, 1);
            this.loadingMessageLbl.Name = "loadingMessageLbl";
            this.loadingMessageLbl.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.loadingMessageLbl.Size = new System.Drawing.Size(190, 46);
            this.loadingMessageLbl.TabIndex = 0;
            this.loadingMessageLbl.Text = "Loading ObjectShopper\r\nPlease wait";
            this.loadingMessageLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LoadingDialogBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.ClientSize = new System.Drawing.Size(192, 48);
            this.ControlBox = false;
            this.Controls.Add(this.loadingMessageLbl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "LoadingDialogBox";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LoadingDialogBox";
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label loadingMessageLbl;

        #endregion
    }
}
