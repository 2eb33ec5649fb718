/*
 * Modal dialog that lists folder names for multiple selection. The caller fills Folders before
 * showing it and reads SelectedFolders after it closes with OK. Its captions come from the shared
 * resource provider.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BRINENOR.Updater.CommonLibrary.Resources;

namespace BRINENOR.Updater.Administrator.View
{
    public partial class AddSpecialFolderForm : BaseForm
    {
        public IList<string> Folders
        {
            get
            {
                // Returns null if the bound source is not an IList<string>.
                return this.lstFolders.DataSource as IList<string>;
            }
            set
            {
                this.lstFolders.DataSource = value;
            }
        }

        public IList<string> SelectedFolders
        {
            get
            {
                // Builds a new list from the current selection on every call.
                return this.lstFolders.SelectedItems.Cast<string>().ToList();
            }
        }

        public AddSpecialFolderForm()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which creates the controls whose texts are
            // replaced here.
            CustomInitializeComponent();
        }

        private void CustomInitializeComponent()
        {
            InitTextFromResources();
        }

        private void InitTextFromResources()
        {
            this.Text = SDResourceProvider.Instance.ProfileResourceText.AddFoldersTitle;
            this.lblSelectFolders.Text = SDResourceProvider.Instance.ProfileResourceText.SelectFolders;
            this.btnAdd.Text = SDResourceProvider.Instance.CommonResourceText.Add;
            this.btnCancel.Text = SDResourceProvider.Instance.CommonResourceText.Cancel;
        }
    }
}
