// Stand-in for the DOM document of the loaded page: elements found by id in the parsed HTML.
namespace EO.WebBrowser.DOM
{
    public class Document
    {
        private readonly HtmlAgilityPack.HtmlDocument _html;

        internal Document(HtmlAgilityPack.HtmlDocument html) { _html = html; }

        public Element getElementById(string id)
        {
            var node = _html.GetElementbyId(id);
            return node == null ? null : new Element(node);
        }

        /// <summary>The page's markup as it stands now.</summary>
        public string outerHTML => _html.DocumentNode.OuterHtml;
    }
}
