using BRINENOR.Updater.CommonLibrary.Product;
using BRINENOR.Updater.CommonLibrary.Resources;

namespace BRINENOR.Updater.Administrator.View
{
    partial class AuthorizationListForm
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
            this.lblAuthorizedUsers = new System.Windows.Forms.Label();
            this.tbAuthorizedUserList = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblError = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblSample = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblAuthorizedUsers
            // 
            this.lblAuthorizedUsers.AutoSize = true;
            this.lblAuthorizedUsers.Location = new System.Drawing.Point(12, 60);
            this.lblAuthorizedUsers.Name = "lblAuthorizedUsers";
            this.lblAuthorizedUsers.Size = new System.Drawing.Size(85, 13);
            this.lblAuthorizedUsers.TabIndex = 0;
            this.lblAuthorizedUsers.Text = "Authorized users";
            // 
            // tbAuthorizedUserList
            // 
            this.tbAuthorizedUserList.Location = new System.Drawing.Point(103, 60);
            this.tbAuthorizedUserList.Multiline = true;
            this.tbAuthorizedUserList.Name = "tbAuthorizedUserList";
            this.tbAuthorizedUserList.Size = new System.Drawing.Size(212, 250);
            this.tbAuthorizedUserList.TabIndex = 1;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(158, 343);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblError
            // 
            this.lblError.AutoSize = true;
            this.lblError.ForeColor = System.Drawing.Color.DarkRed;
            this.lblError.Location = new System.Drawing.Point(12, 317);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(0, 13);
            this.lblError.TabIndex = 3;
            this.lblError.Visible = false;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(240, 343);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblSample
            // 
            this.lblSample.AutoSize = true;
            this.lblSample.Location = new System.Drawing.Point(103, 28);
            this.lblSample.Name = "lblSample";
            this.lblSample.Size = new System.Drawing.Size(173, 13);
            this.lblSample.TabIndex = 5;
            this.lblSample.Text = "Ex. domain1\\user1; domain2\\user2";
            // 
            // AuthorizationListForm
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(338, 378);
            this.Controls.Add(this.lblSample);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.tbAuthorizedUserList);
            this.Controls.Add(this.lblAuthorizedUsers);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AuthorizationListForm";
            this.Text = "Authorized users";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblAuthorizedUsers;
        private System.Windows.Forms.TextBox tbAuthorizedUserList;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lblError;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblSample;
    }
}
