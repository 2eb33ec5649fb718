// Stand-in for VSTO's custom task pane: a user control with a title, a width and a visibility that the host
// (examples/OfficeHost) docks beside the document.
using System;
using System.Windows.Forms;

namespace Microsoft.Office.Tools
{
    public class CustomTaskPane : IDisposable
    {
        private bool _visible;
        private readonly CustomTaskPaneCollection _owner;

        internal CustomTaskPane(CustomTaskPaneCollection owner, UserControl control, string title, object window)
        {
            _owner = owner;
            Control = control;
            Title = title;
            Window = window;
            Width = control.Width;
            Height = control.Height;
        }

        public UserControl Control { get; }
        public string Title { get; }
        public object Window { get; }
        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>
        /// Setting this never raises DockPositionChanged in this stub; VSTO raises it when the dock
        /// position changes.
        /// </summary>
        public Microsoft.Office.Core.MsoCTPDockPosition DockPosition { get; set; } = Microsoft.Office.Core.MsoCTPDockPosition.msoCTPDockPositionRight;
        public bool IsDisposed { get; private set; }

        public bool Visible
        {
            get => _visible;
            set
            {
                if (_visible == value) return;
                _visible = value;
                VisibleChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler VisibleChanged;
        public event EventHandler DockPositionChanged;

        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            _owner.Remove(this);
        }
    }
}
