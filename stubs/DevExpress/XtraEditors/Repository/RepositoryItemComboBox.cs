// Stand-in for DevExpress's RepositoryItemComboBox: the items, buttons and text style of a ComboBoxEdit.
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemComboBox : RepositoryItem
    {
        private readonly ComboBox owner;
        private readonly ComboBoxItemCollection items;
        private readonly EditorButtonCollection buttons = new EditorButtonCollection();
        private TextEditStyles textEditStyle;

        /// <summary>
        /// This stub needs the Windows Forms ComboBox whose drop-down style it sets, unlike
        /// DevExpress's repository item, which has a parameterless constructor.
        /// </summary>
        public RepositoryItemComboBox(ComboBox owner)
        {
            this.owner = owner;
            items = new ComboBoxItemCollection(owner);
        }

        public ComboBoxItemCollection Items { get { return items; } }

        public EditorButtonCollection Buttons { get { return buttons; } }

        /// <summary>HideTextEditor lets the user only pick from the list.</summary>
        public TextEditStyles TextEditStyle
        {
            get { return textEditStyle; }
            set
            {
                textEditStyle = value;
                owner.DropDownStyle = value == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            }
        }
    }
}
