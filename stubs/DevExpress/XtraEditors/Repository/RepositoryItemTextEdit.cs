// Stand-in for DevExpress's RepositoryItemTextEdit: the mask and the empty-box prompt of a TextEdit.
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTextEdit : RepositoryItem
    {
        private readonly MaskProperties mask = new MaskProperties();
        private readonly TextEdit owner;
        private string nullValuePrompt;

        internal RepositoryItemTextEdit(TextEdit owner)
        {
            this.owner = owner;
        }

        public MaskProperties Mask { get { return mask; } }

        public string NullValuePrompt
        {
            get { return nullValuePrompt; }
            set { nullValuePrompt = value; owner.Invalidate(); }
        }
    }
}
