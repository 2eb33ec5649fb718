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

        /// <summary>The range as flat WordprocessingML: its paragraphs, and a wp:docPr (name, title, description) per inline picture.</summary>
        public string WordOpenXML =>
            "<pkg:package xmlns:pkg=\"http://schemas.microsoft.com/office/2006/xmlPackage\"><w:body xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\" xmlns:wp=\"http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing\">"
            + string.Concat(Text.Split('\r').Select(p => "<w:p><w:r><w:t>" + System.Security.SecurityElement.Escape(p) + "</w:t></w:r></w:p>"))
            + string.Concat(InlineShapes.Cast<InlineShapeClass>().Select((s, i) => "<wp:docPr id=\"" + (i + 1) + "\" name=\"" + System.Security.SecurityElement.Escape(s.Name) + "\" title=\"" + System.Security.SecurityElement.Escape(s.Title) + "\" descr=\"" + System.Security.SecurityElement.Escape(s.AlternativeText) + "\"/>"))
            + "</w:body></pkg:package>";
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

        /// <summary>
        /// Unit and Count are ignored here, so only the range's own text is deleted and the result
        /// is that text's length; Word can delete a given number of units and returns how many it
        /// deleted.
        /// </summary>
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

        /// <summary>
        /// Only whitespace splits words here, so punctuation stays on the word before it; Word
        /// makes punctuation words of their own.
        /// </summary>
        public Words Words => new WordsClass(System.Text.RegularExpressions.Regex.Matches(Text, @"\S+\s*|\s+").Cast<System.Text.RegularExpressions.Match>()
            .Select(m => (Range)new RangeClass(Doc, Start + m.Index, Start + m.Index + m.Length)).ToList());

        /// <summary>The range with its formatting; setting it copies another range's text here.</summary>
        public Range FormattedText
        {
            get => new RangeClass(Doc, Start, End);
            // Only the text is copied here; Word brings the formatting too.
            set => Text = value.Text;
        }

        /// <summary>The range drawn as a picture (PNG bytes): its text on white, on the first page's text area at 96 pixels an inch.</summary>
        public dynamic EnhMetaFileBits
        {
            // Word gives enhanced-metafile data with the real formatting; here the text is drawn
            // plainly in a 12-point serif font.
            get
            {
                var text = Text.Replace('\r', '\n').Replace("\a", " ");
                var page = Doc.PageSetup;
                var size = new System.Drawing.SizeF((page.PageWidth - page.LeftMargin - page.RightMargin) * 96 / 72, (page.PageHeight - page.TopMargin - page.BottomMargin) * 96 / 72);
                using (var font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSerif, 12))
                {
                    using (var bitmap = new System.Drawing.Bitmap(Math.Max(1, (int)size.Width), Math.Max(1, (int)size.Height)))
                    using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                    using (var stream = new System.IO.MemoryStream())
                    {
                        graphics.Clear(System.Drawing.Color.White);
                        graphics.DrawString(text, font, System.Drawing.Brushes.Black, new System.Drawing.RectangleF(0, 0, size.Width, size.Height));
                        bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                        return stream.ToArray();
                    }
                }
            }
        }

        public Information Information => new Information(this);

        /// <summary>True when the range begins inside a table.</summary>
        internal bool InTable => Doc.TableList.Any(t => t.Span.Start <= Start && Start < t.Span.End);

        public override string ToString() => Text;
    }
}
