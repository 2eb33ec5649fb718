// Stand-in for a slide's shapes: pictures, text boxes and auto shapes, with ids and names as PowerPoint gives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ShapesClass : Shapes
    {
        internal readonly List<ShapeClass> List = new List<ShapeClass>();
        internal readonly object Owner;
        private int _nextId = 2;

        internal ShapesClass(object owner) { Owner = owner; }

        public int Count => List.Count;

        /// <summary>
        /// An unknown name throws ArgumentException, and a bad index throws
        /// ArgumentOutOfRangeException, where PowerPoint raises a COMException.
        /// </summary>
        public Shape this[object Index] => Index is string name
            ? List.FirstOrDefault(s => s.Name == name) ?? throw new ArgumentException("No shape is named " + name)
            : List[Convert.ToInt32(Index) - 1];

        internal ShapeClass Adopt(ShapeClass shape)
        {
            shape.Parent = Owner;
            shape.Id = _nextId++;
            if (string.IsNullOrEmpty(shape.Name)) shape.Name = shape.Kind + " " + shape.Id;
            List.Add(shape);
            return shape;
        }

        /// <summary>
        /// SaveWithDocument is ignored, so unlinking and not saving is accepted here, though
        /// PowerPoint rejects it.
        /// </summary>
        public Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width = -1, float Height = -1)
        {
            if (!File.Exists(FileName)) throw new FileNotFoundException("The picture can't be found.", FileName);
            float w = Width, h = Height;
            if (w < 0 || h < 0)
                using (var image = System.Drawing.Image.FromFile(FileName))
                {
                    // A file that names no resolution is shown at 96 pixels per inch.
                    if (w < 0) w = image.Width * 72f / (image.HorizontalResolution > 0 ? image.HorizontalResolution : 96);
                    if (h < 0) h = image.Height * 72f / (image.VerticalResolution > 0 ? image.VerticalResolution : 96);
                }
            var shape = Adopt(new ShapeClass(LinkToFile == MsoTriState.msoTrue ? MsoShapeType.msoLinkedPicture : MsoShapeType.msoPicture, "Picture")
            { Left = Left, Top = Top, Width = w, Height = h, PictureFile = Path.GetFullPath(FileName), LockAspectRatio = MsoTriState.msoTrue });
            shape.PlacedAt(w, h);
            return shape;
        }

        /// <summary>
        /// Orientation is ignored here, unlike PowerPoint, which sets the text's direction from it.
        /// </summary>
        public Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height) =>
            Adopt(new ShapeClass(MsoShapeType.msoTextBox, "TextBox") { Left = Left, Top = Top, Width = Width, Height = Height });

        public Shape AddShape(MsoAutoShapeType Type, float Left, float Top, float Width, float Height) =>
            Adopt(new ShapeClass(MsoShapeType.msoAutoShape, Type == MsoAutoShapeType.msoShapeRectangle ? "Rectangle" : "AutoShape")
            { Left = Left, Top = Top, Width = Width, Height = Height, AutoShapeType = Type, LockAspectRatio = MsoTriState.msoFalse });

        /// <summary>An empty placeholder of the kind; without a place it covers the slide's body.</summary>
        public Shape AddPlaceholder(PpPlaceholderType Type, float Left = -1, float Top = -1, float Width = -1, float Height = -1)
        {
            var shape = new ShapeClass(MsoShapeType.msoPlaceholder, "Placeholder") { Placeholder = Type, Left = Left < 0 ? 36 : Left, Top = Top < 0 ? 36 : Top, Width = Width < 0 ? 648 : Width, Height = Height < 0 ? 360 : Height };
            shape.AutoShapeType = MsoAutoShapeType.msoShapeRectangle;
            return Adopt(shape);
        }

        /// <summary>
        /// Reads the application object's Clipboard property, not the Windows clipboard.
        /// </summary>
        public ShapeRange Paste()
        {
            var app = Owner is SlideClass slide ? slide.Presentation.App : null;
            if (!(app?.Clipboard is ShapeRangeClass copied)) throw new InvalidOperationException("The clipboard holds no shapes.");
            return new ShapeRangeClass(copied.List.Select(s => Adopt(s.Copy(false))).ToList());
        }

        public Shape AddChart(XlChartType Type, float Left, float Top, float Width, float Height)
        {
            var shape = Adopt(new ShapeClass(MsoShapeType.msoChart, "Chart") { Left = Left, Top = Top, Width = Width, Height = Height });
            shape.Chart = new Excel.Chart(shape) { ChartType = Type };
            return shape;
        }

        public ShapeRange Range(object Index = null)
        {
            if (Index == null) return new ShapeRangeClass(List.ToList());
            var items = Index is IEnumerable e && !(Index is string) ? e.Cast<object>() : new[] { Index };
            return new ShapeRangeClass(items.Select(i => (ShapeClass)this[i]).ToList());
        }

        public IEnumerator GetEnumerator() => List.ToList().GetEnumerator();
    }
}
