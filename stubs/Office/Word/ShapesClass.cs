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

        internal ShapesClass(List<ShapeClass> shapes) { _shapes = shapes; }

        public int Count => _shapes.Count;

        public Shape this[object Index] => Index is string name ? _shapes.First(s => s.Name == name) : _shapes[Convert.ToInt32(Index) - 1];

        public IEnumerator GetEnumerator() => _shapes.ToList().GetEnumerator();
    }
}
