// Stand-in for the DOM window of the loaded page.
namespace EO.WebBrowser.DOM
{
    public class Window
    {
        internal Window(HtmlAgilityPack.HtmlDocument html) { document = new Document(html); }

        public Document document { get; }
    }
}
