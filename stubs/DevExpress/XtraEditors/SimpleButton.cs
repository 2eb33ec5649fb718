// Stand-in for DevExpress's SimpleButton: a Windows Forms button; the skin and focus settings are no-ops.
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraEditors
{
    public class SimpleButton : Button
    {
        private readonly UserLookAndFeel lookAndFeel = new UserLookAndFeel();

        public bool AllowFocus { get; set; } = true;

        public UserLookAndFeel LookAndFeel { get { return lookAndFeel; } }
    }
}
