using System.Windows.Forms;

namespace BRINENOR.EngineComponents.UserInterface.Controls
{
    public partial class Notification : UserControl
    {
    }
}
