// Stand-in for the browser's before-navigate delegate.
namespace EO.WebBrowser
{
    public delegate void BeforeNavigateHandler(object sender, BeforeNavigateEventArgs e);
}
