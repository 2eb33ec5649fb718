// Stand-in for Word's protected-view windows: files opened from unsafe places; none are opened so here.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public class ProtectedViewWindowsClass : ProtectedViewWindows
    {
        private readonly List<ProtectedViewWindow> _list = new List<ProtectedViewWindow>();

        public int Count => _list.Count;

        public ProtectedViewWindow this[object Index] => _list[System.Convert.ToInt32(Index) - 1];

        public IEnumerator GetEnumerator() => _list.ToList().GetEnumerator();
    }
}
