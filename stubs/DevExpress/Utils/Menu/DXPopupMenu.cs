// Stand-in for DevExpress's DXPopupMenu: its items are shown as a Windows Forms context menu at the given point
// of a control; choosing one raises that item's Click.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    public class DXPopupMenu : IDXDropDownControl
    {
        public MenuViewType MenuViewType { get; set; }

        public Collection<DXMenuItem> Items { get; } = new Collection<DXMenuItem>();

        void IDXDropDownControl.Show(IDXMenuManager manager, Control control, Point pos)
        {
            var menu = new ContextMenuStrip();
            foreach (var item in Items)
            {
                var entry = item;
                menu.Items.Add(entry.Caption, null, (sender, e) => entry.PerformClick());
            }
            menu.Closed += (sender, e) => menu.BeginInvoke((MethodInvoker)menu.Dispose);
            menu.Show(control, pos);
        }
    }
}
