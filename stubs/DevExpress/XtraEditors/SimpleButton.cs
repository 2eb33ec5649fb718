// Stand-in for DevExpress's SimpleButton: a Windows Forms button; the skin, appearance and focus settings are no-ops.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class SimpleButton : Button
    {
        private readonly UserLookAndFeel lookAndFeel = new UserLookAndFeel();

        public bool AllowFocus { get; set; } = true;

        public UserLookAndFeel LookAndFeel { get { return lookAndFeel; } }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public BorderStyles ButtonStyle { get; set; }

        private ImageLocation imageLocation;
        private ToolTip toolTip;

        /// <summary>Where the image goes; beside the text on the left or right, else over it.</summary>
        public ImageLocation ImageLocation
        {
            get { return imageLocation; }
            set
            {
                imageLocation = value;
                ImageAlign = value == ImageLocation.Default ? ContentAlignment.MiddleCenter
                    : (ContentAlignment)Enum.Parse(typeof(ContentAlignment), value.ToString());
                TextImageRelation = value == ImageLocation.MiddleLeft ? TextImageRelation.ImageBeforeText
                    : value == ImageLocation.MiddleRight ? TextImageRelation.TextBeforeImage : TextImageRelation.Overlay;
            }
        }

        /// <summary>The hint shown while the mouse rests on the button.</summary>
        public string ToolTip
        {
            get { return toolTip?.GetToolTip(this) ?? string.Empty; }
            set { (toolTip = toolTip ?? new ToolTip()).SetToolTip(this, value); }
        }
    }
}
