// Stand-in for a content control: a tagged, titled span of the text.
namespace Microsoft.Office.Interop.Word
{
    public class ContentControlClass : ContentControl
    {
        private readonly DocumentClass _document;
        internal readonly Span Span = new Span();

        internal ContentControlClass(DocumentClass document, WdContentControlType type)
        {
            _document = document;
            Type = type;
        }

        public string Tag { get; set; } = "";
        public string Title { get; set; } = "";
        public WdContentControlType Type { get; }
        public Range Range => new CellRange(_document, Span);

        public void Delete(bool DeleteContents = false)
        {
            _document.ControlList.Remove(this);
            _document.Drop(Span, DeleteContents);
        }
    }
}
