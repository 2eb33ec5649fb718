// Stand-in for a presentation's designs.
using System;
using System.Collections;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class DesignsClass : Designs
    {
        private readonly PresentationClass _presentation;

        internal DesignsClass(PresentationClass presentation) { _presentation = presentation; }

        public int Count => _presentation.DesignList.Count;

        /// <summary>
        /// A missing name or out-of-range index throws a .NET exception here, not COMException as
        /// in PowerPoint.
        /// </summary>
        public Design this[object Index] => Index is string name
            ? _presentation.DesignList.First(d => d.Name == name)
            : _presentation.DesignList[Convert.ToInt32(Index) - 1];

        public Design Add(string designName, int Index = -1)
        {
            var design = new DesignClass(_presentation, designName);
            if (Index < 1 || Index > _presentation.DesignList.Count) _presentation.DesignList.Add(design);
            else _presentation.DesignList.Insert(Index - 1, design);
            return design;
        }

        public IEnumerator GetEnumerator() => _presentation.DesignList.ToList().GetEnumerator();
    }
}
