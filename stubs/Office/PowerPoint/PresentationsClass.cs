// Stand-in for PowerPoint's collection of open presentations: new ones are empty, opened ones are read from .pptx.
using System.Collections;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class PresentationsClass : Presentations
    {
        private readonly ApplicationClass _application;
        private int _untitled;

        internal PresentationsClass(ApplicationClass application) { _application = application; }

        public int Count => _application.Open.Count;

        public Presentation this[object Index] => Index is string name
            ? _application.Open.First(p => p.Name == name || p.FullName == name)
            : _application.Open[System.Convert.ToInt32(Index) - 1];

        /// <summary>
        /// WithWindow is ignored in this stub; in PowerPoint, msoFalse creates the presentation
        /// without a window.
        /// </summary>
        public Presentation Add(MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            var presentation = new PresentationClass(_application, "Presentation" + ++_untitled);
            _application.Opened(presentation, true);
            return presentation;
        }

        public Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse, MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            var path = Path.GetFullPath(FileName);
            // A missing file throws FileNotFoundException in this stub, while PowerPoint raises a
            // COMException.
            if (!File.Exists(path)) throw new FileNotFoundException("PowerPoint can't open the file.", FileName);
            // An untitled one is a new presentation with the file's slides, saved under a name of its own.
            var untitled = Untitled == MsoTriState.msoTrue;
            var presentation = new PresentationClass(_application, untitled ? "Presentation" + ++_untitled : Path.GetFileName(path)) { ReadOnly = ReadOnly };
            if (!untitled) presentation.FullName = path;
            PptxFile.Read(path, presentation, 1, int.MaxValue, 1, true);
            presentation.Saved = MsoTriState.msoTrue;
            _application.Opened(presentation, false, WithWindow != MsoTriState.msoFalse);
            return presentation;
        }

        public IEnumerator GetEnumerator() => _application.Open.ToList().GetEnumerator();
    }
}
