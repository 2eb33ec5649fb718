namespace BRINENOR.EngineComponents.UserInterface.Controls
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A text box that shows HintText in HintColor while it is empty and has no focus. The hint is
    /// only painted: Text stays empty.
    /// </summary>
    public class HintTextBox : TextBox
    {
        private const int WM_PAINT = 0x000F;
        private string hintText = string.Empty;

        public Color HintColor { get; set; } = SystemColors.GrayText;

        public string HintText
        {
            get { return hintText; }
            set { hintText = value ?? string.Empty; Invalidate(); }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg != WM_PAINT || Focused || TextLength > 0 || HintText.Length == 0)
                return;
            using (var graphics = CreateGraphics())
            {
                TextRenderer.DrawText(graphics, HintText, Font, ClientRectangle, HintColor, BackColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }
    }
}
