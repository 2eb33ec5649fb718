/*
 * Shows a host's ribbon, task panes and active document in one window, and rebuilds all three from
 * the host after every press, pane change or ribbon invalidation. Buttons and drop-down menus call
 * the host's Press, then Refresh redraws everything.
 */
using System.Linq;
using System.Windows.Forms;

namespace OfficeHost
{
    /// <summary>The host's window: the ribbon's controls as buttons, the task panes docked at the side, and a plain
    /// view of the active document.</summary>
    public class HostWindow : Form
    {
        private readonly Host _host;
        private readonly FlowLayoutPanel _ribbon = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
        private readonly Panel _panes = new Panel { Dock = DockStyle.Right, Width = 0 };
        private readonly TextBox _view = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };

        public HostWindow(Host host)
        {
            _host = host;
            Text = "OfficeHost - " + host.Kind;
            Width = 1100;
            Height = 700;
            // Docking follows the reverse of the add order, so the Fill view must come first: the
            // ribbon then takes the top, the panes take the right, and the view fills what is
            // left.
            Controls.Add(_view);
            Controls.Add(_panes);
            Controls.Add(_ribbon);
            // BeginInvoke posts the refresh to the window's thread, so Invalidated may be raised
            // from any thread; it needs the window handle to exist.
            host.RibbonUI.Invalidated += () => BeginInvoke((MethodInvoker)Refresh);
            if (host.TaskPanes != null) host.TaskPanes.Changed += (s, e) => ShowPanes();
            ShowRibbon();
            ShowPanes();
            ShowDocument();
        }

        public override void Refresh()
        {
            ShowRibbon();
            ShowPanes();
            ShowDocument();
            base.Refresh();
        }

        private void ShowRibbon()
        {
            _ribbon.Controls.Clear();
            string group = null;
            foreach (var item in _host.Ribbon.Where(i => i.Visible()))
            {
                // A label is added only when the group differs from the previous visible item's,
                // so one group's items must be adjacent to share a label.
                if (item.Group != group) _ribbon.Controls.Add(new Label { Text = (group = item.Group) + ":", AutoSize = true, Padding = new Padding(0, 6, 0, 0) });
                var button = new Button { Text = item.Label(), AutoSize = true, Enabled = item.Enabled(), Image = item.Image?.Invoke(), TextImageRelation = TextImageRelation.ImageBeforeText };
                button.Click += (s, e) =>
                {
                    if (item.Content != null)
                    {
                        var menu = new ContextMenuStrip();
                        // Each entry press also runs a full Refresh, which rebuilds every ribbon
                        // button, including this one.
                        foreach (var entry in item.Content()) menu.Items.Add(entry.Label(), null, (s2, e2) => { _host.Press(entry); Refresh(); });
                        menu.Show(button, 0, button.Height);
                        return;
                    }
                    _host.Press(item.Id);
                    Refresh();
                };
                _ribbon.Controls.Add(button);
            }
        }

        private void ShowPanes()
        {
            _panes.Controls.Clear();
            // The panel starts each rebuild at zero width, so it takes no room when no pane is
            // visible; with several panes, the last one's width wins.
            _panes.Width = 0;
            foreach (var pane in _host.TaskPanes?.Where(p => p.Visible) ?? Enumerable.Empty<Microsoft.Office.Tools.CustomTaskPane>())
            {
                var box = new GroupBox { Text = pane.Title, Dock = DockStyle.Top, Height = ClientSize.Height - _ribbon.Height };
                pane.Control.Dock = DockStyle.Fill;
                box.Controls.Add(pane.Control);
                _panes.Controls.Add(box);
                _panes.Width = pane.Width;
            }
        }

        private void ShowDocument()
        {
            _view.Text = _host.State().Replace("\n", "\r\n");
            _view.Select(0, 0);
        }
    }
}
