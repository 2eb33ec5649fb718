// Stand-in for the protected-view windows: files are never opened in protected view here, so there are none.
using System.Collections;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ProtectedViewWindowsClass : ProtectedViewWindows
    {
        public int Count => 0;
        public ProtectedViewWindow this[int Index] => throw new System.ArgumentOutOfRangeException(nameof(Index));
        public IEnumerator GetEnumerator() => new object[0].GetEnumerator();
    }
}
