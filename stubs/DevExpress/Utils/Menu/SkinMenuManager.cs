// Stand-in for DevExpress's SkinMenuManager: the menu manager of a look and feel (skins are not drawn here).
using DevExpress.LookAndFeel;

namespace DevExpress.Utils.Menu
{
    public class SkinMenuManager : IDXMenuManager
    {
        public SkinMenuManager(UserLookAndFeel lookAndFeel)
        {
            LookAndFeel = lookAndFeel;
        }

        public UserLookAndFeel LookAndFeel { get; private set; }
    }
}
