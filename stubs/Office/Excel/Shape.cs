// Stand-in for Excel's Shape: a picture on a sheet, its file and its place in points.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class Shape
    {
        internal Shape(string name, MsoShapeType type, string filename)
        {
            Name = name;
            Type = type;
            Filename = filename;
        }

        public string Name { get; set; }
        public MsoShapeType Type { get; }
        public string Filename { get; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
    }
}
