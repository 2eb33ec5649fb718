// Stand-in for the link of a linked picture: the file it shows.

namespace Microsoft.Office.Interop.Word
{
    public class LinkFormatClass : LinkFormat
    {
        internal LinkFormatClass(string source) { SourceFullName = source; }

        public string SourceFullName { get; set; }
    }
}
