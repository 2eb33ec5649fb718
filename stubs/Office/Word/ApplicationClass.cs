// Stand-in for Word's application: its open documents, the active one, the selection, events and picture commands.
// A VBA macro called through Run is not here: the call is recorded in Runs and null comes back.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public class ApplicationClass : Application
    {
        internal readonly List<DocumentClass> Open = new List<DocumentClass>();
        internal DocumentClass Active;

        public ApplicationClass()
        {
            Documents = new DocumentsClass(this);
            ((CommandBarsClass)CommandBars).OnExecute = Execute;
        }

        /// <summary>Office's picture commands act on the selected picture, floating or inline.</summary>
        private void Execute(string idMso)
        {
            var selection = Active?.Window.SelectionState;
            if (selection?.Type == WdSelectionType.wdSelectionShape && selection.ShapeRange[1] is ShapeClass shape)
                PictureCommands.Execute(idMso, (PictureFormatClass)shape.PictureFormat, shape.PictureFile ?? shape.Fill.TextureName,
                    shape.Type == MsoShapeType.msoPicture ? file => shape.PictureFile = file : (Action<string>)null);
            else if (selection?.Type == WdSelectionType.wdSelectionInlineShape && selection.InlineShapes[1] is InlineShapeClass inline)
                PictureCommands.Execute(idMso, (PictureFormatClass)inline.PictureFormat, inline.PictureFile,
                    inline.Type == WdInlineShapeType.wdInlineShapePicture ? file => inline.PictureFile = file : (Action<string>)null);
        }

        /// <summary>The macro calls made through Run, with their arguments, in order.</summary>
        public List<KeyValuePair<string, object[]>> Runs { get; } = new List<KeyValuePair<string, object[]>>();

        /// <summary>
        /// Fixed values here; Word reports its own name and installed version.
        /// </summary>
        public string Name => "Microsoft Word";
        public string Version => "16.0";
        public Documents Documents { get; }
        public Document ActiveDocument => Active ?? throw new System.Runtime.InteropServices.COMException("No document is open.");
        public Window ActiveWindow => ((DocumentClass)ActiveDocument).Window;
        public Selection Selection => ((DocumentClass)ActiveDocument).Window.Selection;
        /// <summary>
        /// Only stored: nothing in this stub redraws, so turning it off has no effect, unlike Word.
        /// </summary>
        public bool ScreenUpdating { get; set; } = true;
        public bool Visible { get; set; } = true;
        public CommandBars CommandBars { get; } = new CommandBarsClass();
        public UndoRecord UndoRecord { get; } = new UndoRecordClass();
        public ProtectedViewWindows ProtectedViewWindows { get; } = new ProtectedViewWindowsClass();
        public Options Options { get; } = new OptionsClass();

        public object Run(string MacroName, ref object varg1, ref object varg2, ref object varg3, ref object varg4, ref object varg5)
        {
            // The recorded arguments stop at the first null or missing one, so arguments after a
            // null are not recorded.
            var args = new[] { varg1, varg2, varg3, varg4, varg5 }.TakeWhile(a => a != null && a != Type.Missing).ToArray();
            lock (Runs) Runs.Add(new KeyValuePair<string, object[]>(MacroName, args));
            return null;
        }

        /// <summary>
        /// Only closes the open documents, each through its own Close and DocumentBeforeClose;
        /// unlike Word, the application itself keeps running.
        /// </summary>
        public void Quit(ref object SaveChanges)
        {
            foreach (var document in Open.ToArray())
            {
                object missing = Type.Missing;
                document.Close(ref SaveChanges, ref missing, ref missing);
            }
        }

        public event ApplicationEvents4_DocumentOpenEventHandler DocumentOpen;
        public event ApplicationEvents4_NewDocumentEventHandler NewDocument;
        public event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
        public event ApplicationEvents4_DocumentChangeEventHandler DocumentChange;
        public event ApplicationEvents4_WindowSelectionChangeEventHandler WindowSelectionChange;

        internal void Opened(DocumentClass document, bool isNew)
        {
            Open.Add(document);
            Active = document;
            if (isNew) NewDocument?.Invoke(document);
            else DocumentOpen?.Invoke(document);
            DocumentChange?.Invoke();
        }

        internal bool BeforeClose(DocumentClass document)
        {
            var cancel = false;
            DocumentBeforeClose?.Invoke(document, ref cancel);
            return !cancel;
        }

        internal void Closed(DocumentClass document)
        {
            Open.Remove(document);
            if (Active == document) Active = Open.LastOrDefault();
            DocumentChange?.Invoke();
        }

        internal void SelectionChanged(Selection selection) => WindowSelectionChange?.Invoke(selection);
    }
}
