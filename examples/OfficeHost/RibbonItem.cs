using System;

namespace OfficeHost
{
    /// <summary>A ribbon control as the host shows it: where it sits, its label, and what pressing it does.</summary>
    public class RibbonItem
    {
        public string Id;
        public string Group;
        public Func<string> Label;
        public Func<bool> Enabled = () => true;
        public Func<bool> Visible = () => true;
        public Action Press;
        /// <summary>The control's image by name (loadImage); null when it has none.</summary>
        public Func<System.Drawing.Image> Image;
        /// <summary>A dynamic menu's buttons, asked for when it opens; null for other controls.</summary>
        public Func<System.Collections.Generic.List<RibbonItem>> Content;
    }
}
