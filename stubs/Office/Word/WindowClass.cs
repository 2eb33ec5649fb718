// Stand-in for a Word document's window and its selection.
namespace Microsoft.Office.Interop.Word
{
    public class WindowClass : Window
    {
        private readonly DocumentClass _document;
        internal readonly SelectionClass SelectionState;

        internal WindowClass(DocumentClass document)
        {
            _document = document;
            SelectionState = new SelectionClass(document);
        }

        /// <summary>
        /// Word lets callers set the caption; here it is read-only.
        /// </summary>
        public string Caption => _document.Name;
        public Document Document => _document;
        public Selection Selection => SelectionState;
        public void Activate() => _document.Activate();
    }
}
