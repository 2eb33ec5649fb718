// Stand-in for DevExpress's ComboBoxItemCollection: the items of a ComboBoxEdit's list.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public class ComboBoxItemCollection
    {
        private readonly ComboBox owner;

        public ComboBoxItemCollection(ComboBox owner)
        {
            this.owner = owner;
        }

        public int Count { get { return owner.Items.Count; } }

        public object this[int index] { get { return owner.Items[index]; } }

        public int Add(object item) { return owner.Items.Add(item); }

        public void Clear() { owner.Items.Clear(); }
    }
}
