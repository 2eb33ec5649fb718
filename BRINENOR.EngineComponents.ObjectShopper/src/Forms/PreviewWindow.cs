using System.Drawing;
using System.Windows.Forms;

namespace BRINENOR.EngineComponents.ObjectShopper.Forms
{
    /// <summary>
    /// The pop-up that shows an item's preview while the mouse hovers its picture. It is sized to
    /// the image; the item moves it beside the cursor and rescales it for large previews.
    /// </summary>
    public class PreviewWindow : Form
    {
        private readonly PictureBox imageContainer;

        public PreviewWindow(Image image)
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;

            imageContainer = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.AutoSize };
            Controls.Add(imageContainer);
            Image = image;
        }

        public PictureBox ImageContainer
        {
            get { return imageContainer; }
        }

        /// <summary>Replacing the image disposes the previous one, which releases its file.</summary>
        public Image Image
        {
            get { return imageContainer.Image; }
            set
            {
                var previous = imageContainer.Image;
                imageContainer.Image = value;
                if (value != null) ClientSize = value.Size;
                if (previous != null && previous != value) previous.Dispose();
            }
        }

        public Size ImageSize
        {
            get { return Image == null ? Size.Empty : Image.Size; }
        }

        /// <summary>The pop-up does not take the focus from the pane.</summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Image = null;
            base.Dispose(disposing);
        }
    }
}
