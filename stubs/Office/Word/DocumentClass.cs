// Stand-in for a Word document in memory: its text, the anchored fields, inline shapes, tables and content
// controls, custom properties and a window; read from and written to .docx through DocxFile.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    public class DocumentClass : Document
    {
        internal readonly ApplicationClass App;
        internal readonly StringBuilder Body = new StringBuilder();
        internal readonly List<Span> Spans = new List<Span>();
        internal readonly List<FieldClass> FieldList = new List<FieldClass>();
        internal readonly List<InlineShapeClass> InlineShapeList = new List<InlineShapeClass>();
        internal readonly List<TableClass> TableList = new List<TableClass>();
        internal readonly List<ContentControlClass> ControlList = new List<ContentControlClass>();
        internal readonly List<ShapeClass> ShapeList = new List<ShapeClass>();

        internal DocumentClass(ApplicationClass application, string name)
        {
            App = application;
            Name = name;
            FullName = name;
            Window = new WindowClass(this);
        }

        public string Name { get; private set; }
        public string FullName { get; internal set; }
        public string Path => System.IO.Path.GetDirectoryName(FullName) ?? "";
        public Application Application => App;
        public Range Content => new RangeClass(this, 0, Body.Length);
        public PageSetup PageSetup { get; } = new PageSetupClass();
        public Fields Fields => new FieldsClass(this, 0, int.MaxValue);
        public InlineShapes InlineShapes => new InlineShapesClass(this, 0, int.MaxValue);
        public Shapes Shapes => new ShapesClass(this, ShapeList);
        public Tables Tables => new TablesClass(this, 0, int.MaxValue);
        public ContentControls ContentControls => new ContentControlsClass(this, 0, int.MaxValue);
        public dynamic CustomDocumentProperties { get; } = new Microsoft.Office.Core.DocumentPropertiesClass();
        internal WindowClass Window { get; }
        public Window ActiveWindow => Window;
        public bool Saved { get; set; } = true;
        public bool IsClosed { get; private set; }

        /// <summary>Replaces text [s, e) and moves every anchor; owner (if any) then spans the new text.</summary>
        internal void Edit(int s, int e, string text, Span owner)
        {
            text = text ?? "";
            Body.Remove(s, e - s).Insert(s, text);
            foreach (var span in Spans) if (span != owner) span.Follow(s, e, text.Length);
            if (owner != null) { owner.Start = s; owner.End = s + text.Length; }
            Saved = false;
        }

        internal void Anchor(Span span) => Spans.Add(span);

        internal void Drop(Span span, bool deleteText)
        {
            Spans.Remove(span);
            if (deleteText) Edit(span.Start, span.End, "", null);
        }

        public Range Range(ref object Start, ref object End)
        {
            var s = Start == null || Start == Type.Missing ? 0 : Convert.ToInt32(Start);
            var e = End == null || End == Type.Missing ? Body.Length : Convert.ToInt32(End);
            return new RangeClass(this, s, e);
        }

        /// <summary>
        /// A never-saved document's FullName is only a name such as Document1, so this writes that
        /// file under the current directory, where Word would ask for a path.
        /// </summary>
        public void Save() => SaveAs(FullName);

        /// <summary>
        /// FileFormat is ignored: the file is always written as .docx, whatever format Word would
        /// write.
        /// </summary>
        public void SaveAs2(ref object FileName, ref object FileFormat) => SaveAs(FileName as string ?? FullName);

        internal void SaveAs(string fileName)
        {
            DocxFile.Write(System.IO.Path.GetFullPath(fileName), this);
            FullName = System.IO.Path.GetFullPath(fileName);
            Name = System.IO.Path.GetFileName(FullName);
            Saved = true;
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            if (IsClosed) return;
            // Only wdSaveChanges saves; any other value, or none, closes without saving or
            // prompting, where Word prompts by default for a changed document.
            if (SaveChanges != null && SaveChanges != Type.Missing && Convert.ToInt32(SaveChanges) == (int)WdSaveOptions.wdSaveChanges) Save();
            if (!App.BeforeClose(this)) return;
            IsClosed = true;
            _close?.Invoke();
            App.Closed(this);
        }

        private DocumentEvents_CloseEventHandler _close;

        event DocumentEvents_CloseEventHandler DocumentEvents_Event.Close
        {
            add => _close += value;
            remove => _close -= value;
        }

        public void Activate() => App.Active = this;

        public override string ToString() => Name;
    }
}
