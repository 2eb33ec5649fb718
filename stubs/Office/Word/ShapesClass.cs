// Stand-in for a document's floating shapes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public class ShapesClass : Shapes
    {
        private readonly List<ShapeClass> _shapes;
        private readonly DocumentClass _document;

        internal ShapesClass(DocumentClass document, List<ShapeClass> shapes)
        {
            _document = document;
            _shapes = shapes;
        }

        /// <summary>A floating picture at the place given (points), anchored at Anchor or the document's start.</summary>
        public Shape AddPicture(string FileName, ref object LinkToFile, ref object SaveWithDocument, ref object Left, ref object Top, ref object Width, ref object Height, ref object Anchor)
        {
            if (!System.IO.File.Exists(FileName)) throw new System.IO.FileNotFoundException("The picture can't be found.", FileName);
            float Number(object value, float otherwise) => value == null || value == Type.Missing ? otherwise : Convert.ToSingle(value);
            float width, height;
            using (var image = System.Drawing.Image.FromFile(FileName))
            {
                width = image.Width * 72f / image.HorizontalResolution;
                height = image.Height * 72f / image.VerticalResolution;
            }
            // SaveWithDocument is ignored here; in Word it decides whether a linked picture is
            // also stored in the document.
            var linked = LinkToFile is bool link && link;
            var shape = new ShapeClass(_document, linked ? Microsoft.Office.Core.MsoShapeType.msoLinkedPicture : Microsoft.Office.Core.MsoShapeType.msoPicture)
            {
                Name = "Picture " + (_shapes.Count + 1), PictureFile = linked ? System.IO.Path.GetFullPath(FileName) : Microsoft.Office.Core.PictureCommands.Embed(FileName), Left = Number(Left, 0), Top = Number(Top, 0),
                Width = Number(Width, width), Height = Number(Height, height), LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoTrue
            };
            shape.Span.Start = shape.Span.End = Anchor is RangeClass range ? range.Start : 0;
            _document.Anchor(shape.Span);
            _shapes.Add(shape);
            return shape;
        }

        public int Count => _shapes.Count;

        public Shape this[object Index] => Index is string name ? _shapes.First(s => s.Name == name) : _shapes[Convert.ToInt32(Index) - 1];

        public IEnumerator GetEnumerator() => _shapes.ToList().GetEnumerator();
    }
}
