// Stand-in for a master's layouts.
using System;
using System.Collections;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class CustomLayoutsClass : CustomLayouts
    {
        private readonly MasterClass _master;

        internal CustomLayoutsClass(MasterClass master) { _master = master; }

        public int Count => _master.Layouts.Count;

        /// <summary>
        /// A missing name or out-of-range index throws a .NET exception here, not COMException as
        /// in PowerPoint.
        /// </summary>
        public CustomLayout this[object Index] => Index is string name
            ? _master.Layouts.First(l => l.Name == name)
            : _master.Layouts[Convert.ToInt32(Index) - 1];

        public CustomLayout Add(int Index)
        {
            var layout = new CustomLayoutClass(_master, "Custom Layout");
            _master.Layouts.Insert(Index - 1, layout);
            return layout;
        }

        public IEnumerator GetEnumerator() => _master.Layouts.ToList().GetEnumerator();
    }
}
