namespace BRINENOR.EngineComponents.UserInterface.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A panel that folds down to MinHeight and opens up to MaxHeight. Its caption strip along the
    /// bottom edge shows PanelText; a click on it opens or folds the panel.
    /// </summary>
    public class ExpandablePanel : Panel
    {
        private const int CaptionHeight = 16;
        private string panelText = string.Empty;

        public int AnimationTime { get; set; }

        public int MaxHeight { get; set; }

        public int MinHeight { get; set; }

        public Color TextColor { get; set; } = Color.Silver;

        public string PanelText
        {
            get { return panelText; }
            set { panelText = value ?? string.Empty; Invalidate(); }
        }

        public bool IsExpanded
        {
            get { return Height > MinHeight; }
        }

        public void Collapse()
        {
            Height = MinHeight;
            Invalidate();
        }

        public void Expand()
        {
            Height = MaxHeight;
            Invalidate();
        }

        /// <summary>Docked children fill the panel above the caption strip.</summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                var rectangle = base.DisplayRectangle;
                rectangle.Height = Math.Max(0, rectangle.Height - CaptionHeight);
                return rectangle;
            }
        }

        private Rectangle CaptionRectangle
        {
            get { return new Rectangle(0, Height - CaptionHeight, Width, CaptionHeight); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, (IsExpanded ? "\u25B2 " : "\u25BC ") + PanelText, Font, CaptionRectangle, TextColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (!CaptionRectangle.Contains(e.Location))
                return;
            if (IsExpanded)
                Collapse();
            else
                Expand();
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            Invalidate();
        }
    }
}
