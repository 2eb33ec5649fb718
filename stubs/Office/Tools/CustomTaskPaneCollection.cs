// Stand-in for VSTO's task pane collection of an add-in: keeps its panes in the order they were added.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Office.Tools
{
    public class CustomTaskPaneCollection : IEnumerable<CustomTaskPane>, IDisposable
    {
        private readonly List<CustomTaskPane> _panes = new List<CustomTaskPane>();

        /// <summary>Raised when a pane is added or removed, so the host can show the change.</summary>
        public event EventHandler Changed;

        public int Count => _panes.Count;

        public CustomTaskPane this[int index] => _panes[index];

        public CustomTaskPane Add(UserControl control, string title) => Add(control, title, null);

        public CustomTaskPane Add(UserControl control, string title, object window)
        {
            var pane = new CustomTaskPane(this, control, title, window);
            _panes.Add(pane);
            Changed?.Invoke(this, EventArgs.Empty);
            return pane;
        }

        public bool Remove(CustomTaskPane customTaskPane)
        {
            if (!_panes.Remove(customTaskPane)) return false;
            customTaskPane.Dispose();
            Changed?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public void RemoveAt(int index) => Remove(_panes[index]);

        public void Dispose()
        {
            foreach (var pane in _panes.ToArray()) Remove(pane);
        }

        public IEnumerator<CustomTaskPane> GetEnumerator() => _panes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
