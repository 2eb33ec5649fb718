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
            var shape = new ShapeClass(_document, LinkToFile is bool link && link ? Microsoft.Office.Core.MsoShapeType.msoLinkedPicture : Microsoft.Office.Core.MsoShapeType.msoPicture)
            {
                Name = "Picture " + (_shapes.Count + 1), PictureFile = System.IO.Path.GetFullPath(FileName), Left = Number(Left, 0), Top = Number(Top, 0),
                Width = Number(Width, width), Height = Number(Height, height), LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoTrue
            };
            shape.Span.Start = shape.Span.End = Anchor is RangeClass range ? range.Start : 0;
            _document.Anchor(shape.Span);
            _shapes.Add(shape);
            return shape;
        }

        public int Count => _shapes.Count;

        public Shape this[object Index] => Index is string name ? _shapes.First(s => s.Name == name) : _shapes[Convert.ToInt32(Index) - 1];

        /// <summary>Lays a picture over the page at the given place and size (its own size where none is given), anchored at the range or the document's start.</summary>
        public Shape AddPicture(string FileName, ref object LinkToFile, ref object SaveWithDocument, ref object Left, ref object Top, ref object Width, ref object Height, ref object Anchor)
        {
            if (!System.IO.File.Exists(FileName)) throw new System.IO.FileNotFoundException("The picture can't be found.", FileName);
            var linked = LinkToFile is bool link && link;
            var shape = new ShapeClass(_document)
            {
                Type = linked ? Microsoft.Office.Core.MsoShapeType.msoLinkedPicture : Microsoft.Office.Core.MsoShapeType.msoPicture,
                PictureFile = System.IO.Path.GetFullPath(FileName),
                Name = "Picture " + (_shapes.Count + 1)
            };
            using (var image = System.Drawing.Image.FromFile(FileName))
            {
                shape.Width = Number(Width) ?? image.Width * 72f / image.HorizontalResolution;
                shape.Height = Number(Height) ?? image.Height * 72f / image.VerticalResolution;
            }
            shape.Left = Number(Left) ?? 0;
            shape.Top = Number(Top) ?? 0;
            shape.Span.Start = shape.Span.End = Anchor is RangeClass range ? range.Start : 0;
            _document.Anchor(shape.Span);
            _shapes.Add(shape);
            return shape;
        }

        private static float? Number(object value) => value == null || value == Type.Missing ? (float?)null : Convert.ToSingle(value);

        public IEnumerator GetEnumerator() => _shapes.ToList().GetEnumerator();
    }
}
