// Stand-in for the application's document windows.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class DocumentWindowsClass : DocumentWindows
    {
        private readonly List<DocumentWindowClass> _windows;

        internal DocumentWindowsClass(List<DocumentWindowClass> windows) { _windows = windows; }

        public int Count => _windows.Count;
        /// <summary>
        /// An out-of-range index throws ArgumentOutOfRangeException here, not COMException as in
        /// PowerPoint.
        /// </summary>
        public DocumentWindow this[int Index] => _windows[Index - 1];
        public IEnumerator GetEnumerator() => _windows.GetEnumerator();
    }
}
