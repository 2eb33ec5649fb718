// Stand-in for a range of shapes; single-shape members act on its first shape.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ShapeRangeClass : ShapeRange
    {
        internal readonly List<ShapeClass> List;

        internal ShapeRangeClass(List<ShapeClass> shapes) { List = shapes; }

        private ShapeClass First => List.FirstOrDefault() ?? throw new InvalidOperationException("The range holds no shape.");

        public int Count => List.Count;
        public Shape this[object Index] => Index is string name ? List.First(s => s.Name == name) : List[Convert.ToInt32(Index) - 1];
        /// <summary>
        /// Uses the first shape even in a range of several; PowerPoint requires a single shape.
        /// </summary>
        public string Name { get => First.Name; set => First.Name = value; }
        public Tags Tags => First.Tags;

        public void Delete()
        {
            foreach (var shape in List.ToArray()) shape.Delete();
        }

        public IEnumerator GetEnumerator() => List.GetEnumerator();
    }
}
