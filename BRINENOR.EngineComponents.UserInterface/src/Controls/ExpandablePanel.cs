namespace BRINENOR.EngineComponents.UserInterface.Controls
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A panel that folds down to MinHeight and opens up to MaxHeight. Its content is laid out in the
    /// whole panel; the caption strip lies over the bottom edge, above the content, and shows
    /// PanelText; a click on it opens or folds the panel.
    /// </summary>
    public class ExpandablePanel : Panel
    {
        private const int CaptionHeight = 16;
        private readonly Label caption = new Label { TextAlign = ContentAlignment.MiddleCenter, ForeColor = Color.Silver, Cursor = Cursors.Hand };
        private string panelText = string.Empty;

        public ExpandablePanel()
        {
            caption.Click += (sender, e) => { if (IsExpanded) Collapse(); else Expand(); };
            Controls.Add(caption);
            ShowCaption();
        }

        public int AnimationTime { get; set; }

        public int MaxHeight { get; set; }

        public int MinHeight { get; set; }

        public Color TextColor
        {
            get { return caption.ForeColor; }
            set { caption.ForeColor = value; }
        }

        public string PanelText
        {
            get { return panelText; }
            set { panelText = value ?? string.Empty; ShowCaption(); }
        }

        public bool IsExpanded
        {
            get { return Height > MinHeight; }
        }

        public void Collapse()
        {
            Height = MinHeight;
        }

        public void Expand()
        {
            Height = MaxHeight;
        }

        private void ShowCaption()
        {
            caption.Text = (IsExpanded ? "\u25B2 " : "\u25BC ") + PanelText;
            caption.SetBounds(0, Height - CaptionHeight, Width, CaptionHeight);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            caption.BringToFront();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            ShowCaption();
        }
    }
}
