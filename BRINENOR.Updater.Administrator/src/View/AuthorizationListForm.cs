/*
 * Dialog that collects a semicolon-separated list of authorized users. Save checks the entries
 * against the license and, if they pass, closes with OK and exposes the parsed list through
 * AuthorizedUserList. Otherwise it shows an error label.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using BRINENOR.Updater.CommonLibrary.Product;
using BRINENOR.Updater.CommonLibrary.Resources;

namespace BRINENOR.Updater.Administrator.View
{
    public partial class AuthorizationListForm : BaseForm
    {
        private List<string> authorizedUserList = new List<string>();

        public AuthorizationListForm()
        {
            InitializeComponent();
            CustomInitialize();
        }

        private void CustomInitialize()
        {
            this.Text = SDResourceProvider.Instance.ProfileResourceText.AuthorizedUsersList;
            this.lblSample.Text = SDResourceProvider.Instance.ProfileResourceText.AuthorizedUsersListSample;
            this.FormClosed += new FormClosedEventHandler(AuthorizationListForm_FormClosed);
        }

        void AuthorizationListForm_FormClosed(object sender, FormClosedEventArgs e)
        {
           
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                License lic = License.Load();
                bool allowedAllUsers = lic.IsApplicationEnabled("{E303C21C-E5DD-4EBD-92B2-EF5B3A840AD1}");

                var userList = tbAuthorizedUserList.Text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                var domains = userList.Where(user => !user.Contains('\\'));

                if (domains.Count() > 0 && !allowedAllUsers)
                {
                    lblError.Text = SDResourceProvider.Instance.PublishResourceText.DomainAuthorizationNotAllowed;
                    lblError.Visible = true;
                }
                else
                {
                    authorizedUserList = new List<string>(userList);
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including loading the license, shows the message and closes the
                // form with Cancel.
                lblError.Visible = true;
                lblError.Text = ex.Message;
                this.DialogResult = DialogResult.Cancel;
            }
        }

        public List<string> AuthorizedUserList
        {
            get { return authorizedUserList; }
            set { authorizedUserList = value; }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
