// Stand-in for the browser's before-context-menu delegate.
namespace EO.WebBrowser
{
    public delegate void BeforeContextMenuHandler(object sender, BeforeContextMenuEventArgs e);
}
