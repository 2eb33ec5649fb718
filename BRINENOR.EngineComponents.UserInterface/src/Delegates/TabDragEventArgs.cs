using DevExpress.XtraTab;

namespace BRINENOR.EngineComponents.UserInterface.Delegates
{
    /// <summary>
    /// Exposes data for the DragTab event, which occurs when dragging a tab page.
    /// </summary>
    public class TabDragEventArgs
    {
        /// <summary>
        /// The tab page
        /// </summary>
        private XtraTabPage tabPage;

        /// <summary>
        /// The new index
        /// </summary>
        private int newIndex = -1;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="tabPage">The dragged XtraTabPage.</param>
        /// <param name="newIndex">The dragged XtraTabPage's new index.</param>
        public TabDragEventArgs(XtraTabPage tabPage, int newIndex)
        {
            this.TabPage = tabPage;
            // The only constructor always assigns NewIndex, so the -1 initializer is never
            // observed. No range check against the tab count is made here.
            this.NewIndex = newIndex;
        }


        #region Properties
        /// <summary>
        /// Gets the dragged XtraTabPage.
        /// </summary>
        public XtraTabPage TabPage
        {
            get
            {
                return this.tabPage;
            }
            set
            {
                this.tabPage = value;
            }
        }

        /// <summary>
        /// Gets the dragged XtraTabPage's new index.
        /// </summary>
        public int NewIndex
        {
            get
            {
                return this.newIndex;
            }
            set
            {
                this.newIndex = value;
            }
        }
        #endregion
    }
}
