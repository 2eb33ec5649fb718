// Stand-in for DevExpress's DXMenuItem: a captioned popup-menu entry whose Click goes to the handler it was made with.
using System;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem(string caption, EventHandler click)
        {
            Caption = caption;
            Click += click;
        }

        public event EventHandler Click;

        public string Caption { get; set; }

        public object Tag { get; set; }

        internal void PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }
}
