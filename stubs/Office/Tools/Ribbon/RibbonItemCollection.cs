// Stand-in for VSTO's ribbon item lists: adding an item makes this component its parent.
using System.Collections.ObjectModel;

namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonItemCollection<T> : Collection<T> where T : RibbonComponent
    {
        private readonly RibbonComponent _owner;

        public RibbonItemCollection(RibbonComponent owner) { _owner = owner; }

        protected override void InsertItem(int index, T item)
        {
            item.Parent = _owner;
            base.InsertItem(index, item);
        }
    }
}
