// Stand-in for DevExpress's DropDownButton: a SimpleButton with an arrow part at its right edge; a click on the
// arrow raises ArrowButtonClick instead of Click.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// OnMouseDown notes whether the press fell in the rightmost 14 pixels; OnClick then raises
    /// ArrowButtonClick or Click accordingly and clears the note.
    /// </summary>
    public class DropDownButton : SimpleButton
    {
        private const int ArrowWidth = 14;
        private bool arrowPressed;

        public event EventHandler ArrowButtonClick;

        private Rectangle ArrowRectangle
        {
            get { return new Rectangle(Width - ArrowWidth, 0, ArrowWidth, Height); }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            arrowPressed = ArrowRectangle.Contains(e.Location);
            base.OnMouseDown(e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (arrowPressed)
                ArrowButtonClick?.Invoke(this, e);
            else
                base.OnClick(e);
            arrowPressed = false;
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            TextRenderer.DrawText(pevent.Graphics, "\u25BE", Font, ArrowRectangle, Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
