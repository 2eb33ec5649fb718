// Stand-in for a DOM element: its id and its inner HTML, which can be rewritten.
namespace EO.WebBrowser.DOM
{
    public class Element
    {
        private readonly HtmlAgilityPack.HtmlNode _node;

        internal Element(HtmlAgilityPack.HtmlNode node) { _node = node; }

        public string id => _node.Id;

        public string innerHTML
        {
            get => _node.InnerHtml;
            set => _node.InnerHtml = value;
        }
    }
}
