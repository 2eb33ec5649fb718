/*
 * Wraps a window handle found by enumeration. It asks user32 for the window's class name each time
 * ClassName is read.
 */
using System;
using System.Text;

namespace BRINENOR.EngineComponents.Configurations.Application.Win32API
{
    /// <summary>One window found by EnumWindows: its handle and window class.</summary>
    public class EnumWindowsItem
    {
        public EnumWindowsItem(IntPtr hWnd)
        {
            Handle = hWnd;
        }

        public IntPtr Handle { get; private set; }

        public string ClassName
        {
            get
            {
                // The buffer holds 260 characters, and GetClassName cuts a longer name to the
                // capacity passed to it.
                var className = new StringBuilder(260);
                Win32NativeMethods.GetClassName(Handle, className, className.Capacity);
                return className.ToString();
            }
        }
    }
}
