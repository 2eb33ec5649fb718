// Stand-in for a Word range: positions [Start, End) in a document's text; setting Text replaces that text.
using System;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public class RangeClass : Span, Range
    {
        internal readonly DocumentClass Doc;

        internal RangeClass(DocumentClass document, int start, int end)
        {
            Doc = document;
            Start = Math.Max(0, Math.Min(start, document.Body.Length));
            End = Math.Max(Start, Math.Min(end, document.Body.Length));
        }

        public virtual string Text
        {
            get => Doc.Body.ToString(Start, End - Start);
            set => Doc.Edit(Start, End, value, this);
        }

        public Document Document => Doc;
        public Fields Fields => new FieldsClass(Doc, Start, End);
        public InlineShapes InlineShapes => new InlineShapesClass(Doc, Start, End);
        public Tables Tables => new TablesClass(Doc, Start, End);

        public void InsertAfter(string Text)
        {
            var end = End;
            Doc.Edit(end, end, Text, null);
            Start = Math.Min(Start, end);
            End = end + (Text ?? "").Length;
        }

        public void InsertBefore(string Text)
        {
            var end = End + (Text ?? "").Length;
            Doc.Edit(Start, Start, Text, null);
            End = end;
        }

        public object Delete(ref object Unit, ref object Count)
        {
            var length = End - Start;
            Doc.Edit(Start, End, "", this);
            return length;
        }

        public void Select() => Doc.Window.SelectionState.SetRange(Start, End);

        public void SetRange(int Start, int End)
        {
            this.Start = Start;
            this.End = End;
        }

        public void Collapse(ref object Direction)
        {
            if (Direction != null && Direction != Type.Missing && Convert.ToInt32(Direction) == 0) Start = End;
            else End = Start;
        }

        /// <summary>True when the range begins inside a table.</summary>
        internal bool InTable => Doc.TableList.Any(t => t.Span.Start <= Start && Start < t.Span.End);

        public override string ToString() => Text;
    }
}
