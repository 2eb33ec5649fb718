// Stand-in for Word's collection of open documents: new ones are empty, opened ones are read from .docx.
using System;
using System.Collections;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public class DocumentsClass : Documents
    {
        private readonly ApplicationClass _application;
        private int _untitled;

        internal DocumentsClass(ApplicationClass application) { _application = application; }

        public int Count => _application.Open.Count;

        public Document this[object Index] => Index is string name
            ? _application.Open.First(d => d.Name == name || d.FullName == name)
            : _application.Open[Convert.ToInt32(Index) - 1];

        /// <summary>
        /// Every argument is ignored: the new document is always empty, named Document1, Document2
        /// and so on.
        /// </summary>
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            var document = new DocumentClass(_application, "Document" + ++_untitled);
            _application.Opened(document, true);
            return document;
        }

        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            var path = Path.GetFullPath((string)FileName);
            // A missing file gives FileNotFoundException here, where Word throws a COMException.
            if (!File.Exists(path)) throw new FileNotFoundException("Word can't open the file.", (string)FileName);
            var document = new DocumentClass(_application, Path.GetFileName(path)) { FullName = path };
            DocxFile.Read(path, document);
            document.Saved = true;
            _application.Opened(document, false);
            return document;
        }

        public IEnumerator GetEnumerator() => _application.Open.ToList().GetEnumerator();
    }
}
