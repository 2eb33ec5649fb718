// Stand-in for DevExpress's MenuViewType: how a popup menu is drawn (one way here).
namespace DevExpress.Utils.Menu
{
    public enum MenuViewType
    {
        Default,
        Menu,
        Toolbar
    }
}
