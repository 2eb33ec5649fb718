/*
 * Adds drag-to-reorder to a tab control. A left press on a header remembers that page, and
 * releasing over a different header moves the page there. The move happens only on mouse up, and
 * nothing is drawn during the drag.
 */
namespace BRINENOR.EngineComponents.UserInterface.Controls
{
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraTab;

    /// <summary>
    /// The navigation pane's tab control. With AllowTabPageMove, a page header dragged onto another
    /// header takes that header's place.
    /// </summary>
    public class SdXtraTabControl : XtraTabControl
    {
        private XtraTabPage draggedPage;

        public bool AllowTabPageMove { get; set; }

        private XtraTabPage PageAt(Point location)
        {
            for (int i = 0; i < base.TabPages.Count; i++)
            {
                if (GetTabRect(i).Contains(location))
                    return base.TabPages[i];
            }

            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A press outside every header, a non-left button, or AllowTabPageMove being off
            // leaves no page to move.
            draggedPage = AllowTabPageMove && e.Button == MouseButtons.Left ? PageAt(e.Location) : null;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            var target = draggedPage == null ? null : PageAt(e.Location);
            // Move is given the target's index, so the dragged page takes the target's place.
            if (target != null && target != draggedPage)
                TabPages.Move(TabPages.IndexOf(target), draggedPage);
            // The remembered page is cleared after every release, so a later release without a
            // press moves nothing.
            draggedPage = null;
        }
    }
}
