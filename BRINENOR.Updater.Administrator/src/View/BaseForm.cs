using System.Drawing;
using System.Windows.Forms;

namespace BRINENOR.Updater.Administrator.View
{
    /// <summary>
    /// Every derived form gets the ValroTor icon.
    /// </summary>
    public class BaseForm: Form
    {
        public BaseForm()
        {
            this.Icon = Properties.Resources.ValroTor;
        }
    }
}
