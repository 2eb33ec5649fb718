// Stand-in for Excel's Shapes: the pictures put on a sheet (kept in memory; not written to .xlsx).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class Shapes : IEnumerable
    {
        private readonly List<Shape> list = new List<Shape>();
        private int number;

        public int Count => list.Count;

        public Shape Item(object Index) => Index is string name ? list.First(s => s.Name == name) : list[Convert.ToInt32(Index) - 1];

        /// <summary>Width or Height -1 takes the picture's own size (pixels at its resolution, in points).</summary>
        public Shape AddPicture(string Filename, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top,
            float Width, float Height)
        {
            if (!File.Exists(Filename)) throw Worksheet.Fail("The picture file was not found: " + Filename);
            if (Width < 0 || Height < 0)
                using (var image = System.Drawing.Image.FromFile(Filename))
                {
                    if (Width < 0) Width = image.Width * 72f / image.HorizontalResolution;
                    if (Height < 0) Height = image.Height * 72f / image.VerticalResolution;
                }
            var shape = new Shape("Picture " + ++number, MsoShapeType.msoPicture, Filename)
            {
                Left = Left, Top = Top, Width = Width, Height = Height
            };
            list.Add(shape);
            return shape;
        }

        public IEnumerator GetEnumerator() => list.ToList().GetEnumerator();
    }
}
