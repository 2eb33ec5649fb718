using System;
using System.Drawing;
using System.Windows.Forms;

namespace ChartsCommon.GUI
{
    /// <summary>
    /// The save dialog: the controls added to it stacked from the top, the accept and decline
    /// buttons at the bottom, owned by the host's window.
    /// </summary>
    public class AdvancedSaveDialog : Form
    {
        private readonly FlowLayoutPanel _controls;
        private readonly Func<int> _owner;

        public AdvancedSaveDialog(string title, int width, Func<int> owner, Button acceptButton, Button declineButton)
        {
            Text = title;
            Width = width;
            _owner = owner;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _controls = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true, Dock = DockStyle.Fill, MinimumSize = new Size(width, 0) };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Bottom };
            buttons.Controls.Add(declineButton);
            buttons.Controls.Add(acceptButton);
            Controls.Add(_controls);
            Controls.Add(buttons);
            AcceptButton = acceptButton;
            CancelButton = declineButton;
        }

        /// <summary>
        /// Adds a control below the earlier ones; stretched, it takes the dialog's whole width.
        /// </summary>
        public void AddControl(Control control, bool stretch)
        {
            if (stretch) control.Width = Width - 2 * _controls.Padding.Horizontal - 20;
            _controls.Controls.Add(control);
        }

        public new DialogResult ShowDialog()
        {
            var handle = _owner == null ? 0 : _owner();
            return handle == 0 ? base.ShowDialog() : base.ShowDialog(new HostWindow(handle));
        }

        private class HostWindow : IWin32Window
        {
            public HostWindow(int handle)
            {
                Handle = new IntPtr(handle);
            }

            public IntPtr Handle { get; private set; }
        }
    }
}
