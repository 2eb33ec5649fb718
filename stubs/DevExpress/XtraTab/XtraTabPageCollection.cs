// Stand-in for DevExpress's XtraTabPageCollection: the pages of an XtraTabControl in their order, hidden ones
// included.
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraTab
{
    public class XtraTabPageCollection : IEnumerable<XtraTabPage>
    {
        private readonly List<XtraTabPage> pages = new List<XtraTabPage>();
        private readonly XtraTabControl owner;

        internal XtraTabPageCollection(XtraTabControl owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return pages.Count; }
        }

        public XtraTabPage this[int index]
        {
            get { return pages[index]; }
        }

        public XtraTabPage Add()
        {
            var page = new XtraTabPage();
            Add(page);
            return page;
        }

        public void Add(XtraTabPage page)
        {
            pages.Add(page);
            page.Owner = owner;
            owner.ShowPages();
        }

        public void AddRange(XtraTabPage[] newPages)
        {
            foreach (var page in newPages)
                Add(page);
        }

        public void Remove(XtraTabPage page)
        {
            if (!pages.Remove(page))
                return;
            page.Owner = null;
            owner.ShowPages();
        }

        public int IndexOf(XtraTabPage page)
        {
            return pages.IndexOf(page);
        }

        public void Move(int newIndex, XtraTabPage page)
        {
            pages.Remove(page);
            pages.Insert(newIndex, page);
            owner.ShowPages();
        }

        public IEnumerator<XtraTabPage> GetEnumerator()
        {
            return pages.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
