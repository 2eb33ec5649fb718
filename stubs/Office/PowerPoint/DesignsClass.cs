// Stand-in for a presentation's designs, one-based.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class DesignsClass : Designs
    {
        internal readonly List<DesignClass> List = new List<DesignClass>();

        public int Count => List.Count;

        public Design this[object Index] => Index is string name ? List.First(d => d.Name == name) : List[Convert.ToInt32(Index) - 1];

        public IEnumerator GetEnumerator() => List.ToList().GetEnumerator();
    }
}
