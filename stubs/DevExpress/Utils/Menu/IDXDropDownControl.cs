// Stand-in for DevExpress's IDXDropDownControl: a menu that drops down from a control.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    public interface IDXDropDownControl
    {
        void Show(IDXMenuManager manager, Control control, Point pos);
    }
}
