// Stand-in for DevExpress's XtraTabControl: a Windows Forms tab control over XtraTabPages. It raises
// SelectedPageChanged once per real change of the shown page, with the page left; a middle click on the
// header of a page that shows a close button raises CloseButtonClick. The headers are a line of text high and show
// the pages' images. Skins are not drawn.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab
{
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private readonly XtraTabPageCollection pages;
        private readonly UserLookAndFeel lookAndFeel = new UserLookAndFeel();
        private XtraTabPage shownPage;
        private bool showingPages;

        public XtraTabControl()
        {
            pages = new XtraTabPageCollection(this);
            // Mono measures no text height for the headers (they come out 3 pixels high): they are given one.
            ItemSize = new Size(0, Font.Height + 9);
        }

        public event TabPageChangedEventHandler SelectedPageChanged;

        public event EventHandler CloseButtonClick;

        public new XtraTabPageCollection TabPages
        {
            get { return pages; }
        }

        public UserLookAndFeel LookAndFeel
        {
            get { return lookAndFeel; }
        }

        public ClosePageButtonShowMode ClosePageButtonShowMode { get; set; }

        public DefaultBoolean MultiLine
        {
            get { return Multiline ? DefaultBoolean.True : DefaultBoolean.False; }
            set { Multiline = value == DefaultBoolean.True; }
        }

        public DefaultBoolean ShowHeaderFocus { get; set; }

        public DefaultBoolean ShowTabHeader { get; set; }

        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set
            {
                if (value != null && base.TabPages.Contains(value))
                    SelectedTab = value;
            }
        }

        public int SelectedTabPageIndex
        {
            get { return pages.IndexOf(SelectedTabPage); }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>Puts the visible pages in the headers, in the collection's order.</summary>
        internal void ShowPages()
        {
            var selected = SelectedTabPage;
            var visible = pages.Where(p => p.PageVisible).ToList();
            showingPages = true;
            try
            {
                foreach (var page in base.TabPages.Cast<TabPage>().Where(p => !visible.Contains(p)).ToList())
                    base.TabPages.Remove(page);
                for (int i = 0; i < visible.Count; i++)
                {
                    ShowImage(visible[i]);
                    if (i < base.TabPages.Count && base.TabPages[i] == visible[i])
                        continue;
                    base.TabPages.Remove(visible[i]);
                    base.TabPages.Insert(i, visible[i]);
                }
                if (selected != null && visible.Contains(selected))
                    SelectedTab = selected;
            }
            finally
            {
                showingPages = false;
            }
            OnShownPageChanged();
        }

        /// <summary>Draws the page's image in its header, through the control's image list.</summary>
        internal void ShowImage(XtraTabPage page)
        {
            if (page.Image == null)
                return;
            ImageList = ImageList ?? new ImageList();
            var key = page.Image.GetHashCode().ToString();
            if (!ImageList.Images.ContainsKey(key))
                ImageList.Images.Add(key, page.Image);
            page.ImageIndex = ImageList.Images.IndexOfKey(key);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!showingPages)
                OnShownPageChanged();
        }

        private void OnShownPageChanged()
        {
            var page = SelectedTabPage;
            if (page == shownPage)
                return;
            var prevPage = shownPage;
            shownPage = page;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(prevPage, page));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Middle || ClosePageButtonShowMode == ClosePageButtonShowMode.Default)
                return;
            for (int i = 0; i < base.TabPages.Count; i++)
            {
                var page = base.TabPages[i] as XtraTabPage;
                if (page != null && page.ShowCloseButton != DefaultBoolean.False && GetTabRect(i).Contains(e.Location))
                    CloseButtonClick?.Invoke(this, new ClosePageButtonEventArgs(page));
            }
        }
    }
}
