// Stand-in for the inline shapes (pictures in the text flow) of a document or range.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public class InlineShapesClass : InlineShapes
    {
        private readonly DocumentClass _document;
        private readonly int _start, _end;

        internal InlineShapesClass(DocumentClass document, int start, int end)
        {
            _document = document;
            _start = start;
            _end = end;
        }

        private List<InlineShapeClass> Items => _document.InlineShapeList
            .Where(s => s.Span.Start >= _start && s.Span.Start < _end).OrderBy(s => s.Span.Start).ToList();

        public int Count => Items.Count;
        public InlineShape this[int Index] => Items[Index - 1];

        /// <summary>Puts the picture at the range (replacing its text), or at the end of the document.</summary>
        public InlineShape AddChart(Microsoft.Office.Core.XlChartType Type, object Range = null)
        {
            var shape = new InlineShapeClass(_document, WdInlineShapeType.wdInlineShapeChart) { Width = 360, Height = 216 };
            shape.Chart = new Excel.Chart(shape) { ChartType = Type };
            return Place(_document, shape, Range);
        }

        /// <summary>
        /// SaveWithDocument is ignored here; in Word it decides whether a linked picture is also
        /// stored in the document.
        /// </summary>
        public InlineShape AddPicture(string FileName, ref object LinkToFile, ref object SaveWithDocument, ref object Range)
        {
            if (!File.Exists(FileName)) throw new FileNotFoundException("The picture can't be found.", FileName);
            var linked = LinkToFile is bool link && link;
            var shape = new InlineShapeClass(_document, linked ? WdInlineShapeType.wdInlineShapeLinkedPicture : WdInlineShapeType.wdInlineShapePicture)
            { PictureFile = linked ? Path.GetFullPath(FileName) : Microsoft.Office.Core.PictureCommands.Embed(FileName) };
            using (var image = System.Drawing.Image.FromFile(FileName))
            {
                shape.Width = image.Width * 72f / image.HorizontalResolution;
                shape.Height = image.Height * 72f / image.VerticalResolution;
            }
            shape.PlacedAt(shape.Width, shape.Height);
            return Place(_document, shape, Range);
        }

        /// <summary>Puts the picture in place of the range's text (at the document's end without one), as one character.</summary>
        internal static InlineShape Place(DocumentClass document, InlineShapeClass shape, object Range)
        {
            var at = Range as RangeClass ?? new RangeClass(document, document.Body.Length, document.Body.Length);
            shape.Span.Start = shape.Span.End = at.Start;
            document.Edit(at.Start, at.End, "", null);
            document.Anchor(shape.Span);
            document.InlineShapeList.Add(shape);
            document.Edit(shape.Span.Start, shape.Span.End, "/", shape.Span);
            return shape;
        }

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }
}
