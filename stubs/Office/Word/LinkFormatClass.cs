// Stand-in for a linked picture's link: the file it shows.
namespace Microsoft.Office.Interop.Word
{
    public class LinkFormatClass : LinkFormat
    {
        public string SourceFullName { get; set; }
    }
}
