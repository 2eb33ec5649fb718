// Stand-in for DevExpress's XtraForm: a Windows Forms form (form skins are not drawn here).
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
    }
}
