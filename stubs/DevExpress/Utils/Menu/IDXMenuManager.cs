// Stand-in for DevExpress's IDXMenuManager: what shows a popup menu in a given look.
namespace DevExpress.Utils.Menu
{
    public interface IDXMenuManager
    {
    }
}
