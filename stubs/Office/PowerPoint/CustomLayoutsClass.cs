// Stand-in for a master's layouts, one-based: a single blank layout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class CustomLayoutsClass : CustomLayouts
    {
        private readonly List<CustomLayoutClass> _list = new List<CustomLayoutClass>();

        internal CustomLayoutsClass() { _list.Add(new CustomLayoutClass("Blank", 1)); }

        public int Count => _list.Count;

        public CustomLayout this[object Index] => _list[Convert.ToInt32(Index) - 1];

        public IEnumerator GetEnumerator() => _list.ToList().GetEnumerator();
    }
}
