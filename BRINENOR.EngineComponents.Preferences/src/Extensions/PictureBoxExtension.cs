using System.Windows.Forms;

namespace BRINENOR.EngineComponents.Preferences.Extensions
{
    public static class PictureBoxExtension
    {
        /// <summary>Shows a balloon tip with a title and a message over the picture, like the option rows.</summary>
        public static void SetToolTip(this PictureBox pictureBox, string title, string message)
        {
            var tooltip = new ToolTip
            {
                Active = true,
                IsBalloon = true,
                ToolTipTitle = title,
                ToolTipIcon = ToolTipIcon.Info
            };
            tooltip.SetToolTip(pictureBox, message);
        }
    }
}
