// Stand-in for the DOM document of the loaded page: elements found by id in the parsed HTML.
using System.Linq;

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

        /// <summary>The page's text as it stands now, one line per block, without scripts and styles.</summary>
        public string innerText
        {
            get
            {
                var body = _html.DocumentNode.SelectSingleNode("//body") ?? _html.DocumentNode;
                var lines = body.Descendants().Where(n => n.NodeType == HtmlAgilityPack.HtmlNodeType.Text
                        && n.ParentNode.Name != "script" && n.ParentNode.Name != "style")
                    .Select(n => System.Net.WebUtility.HtmlDecode(n.InnerText).Trim()).Where(t => t.Length > 0);
                return string.Join("\n", lines);
            }
        }

        /// <summary>The page's markup as it stands now.</summary>
        public string outerHTML => _html.DocumentNode.OuterHtml;
    }
}
