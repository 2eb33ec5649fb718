// Stand-in for DevExpress's LabelControl: a Windows Forms label that takes its font, colour and
// alignment from Appearance, sizes itself by AutoSizeMode and draws its line beside the text.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class LabelControl : Label
    {
        private readonly AppearanceObject appearance = new AppearanceObject();
        private LabelAutoSizeMode autoSizeMode = LabelAutoSizeMode.Default;

        public AppearanceObject Appearance { get { return appearance; } }

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return autoSizeMode; }
            set
            {
                autoSizeMode = value;
                AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal;
            }
        }

        public Color LineColor { get; set; }
        public LineLocation LineLocation { get; set; }
        public LabelLineOrientation LineOrientation { get; set; }
        public bool LineVisible { get; set; }
        public bool ShowLineShadow { get; set; }

        private ToolTip toolTip;

        /// <summary>The hint shown while the mouse rests on the label.</summary>
        public string ToolTip
        {
            get { return toolTip?.GetToolTip(this) ?? string.Empty; }
            set { (toolTip = toolTip ?? new ToolTip()).SetToolTip(this, value); }
        }

        public override Font Font
        {
            get { return appearance.Font ?? base.Font; }
            set { base.Font = value; }
        }

        public override Color ForeColor
        {
            get { return appearance.ForeColor.IsEmpty ? base.ForeColor : appearance.ForeColor; }
            set { base.ForeColor = value; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            TextAlign = appearance.TextOptions.HAlignment == HorzAlignment.Far ? ContentAlignment.TopRight
                      : appearance.TextOptions.HAlignment == HorzAlignment.Center ? ContentAlignment.TopCenter : ContentAlignment.TopLeft;
            base.OnPaint(e);
            // Only LineLocation.Right draws a line here, and LineOrientation and ShowLineShadow
            // change nothing; DevExpress also draws lines at its other locations and can add a
            // shadow.
            if (LineVisible && LineLocation == LineLocation.Right)
            {
                int start = TextRenderer.MeasureText(Text, Font).Width + 4;
                using (var pen = new Pen(LineColor))
                {
                    e.Graphics.DrawLine(pen, start, Height / 2, Width, Height / 2);
                }
            }
        }
    }
}
