// Stand-in for the delegate of an extension function callable from page script.
namespace EO.WebBrowser
{
    public delegate void JSExtInvokeHandler(object sender, JSExtInvokeArgs e);
}
