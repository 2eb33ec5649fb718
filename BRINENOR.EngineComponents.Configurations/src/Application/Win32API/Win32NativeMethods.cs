using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;

namespace BRINENOR.EngineComponents.Configurations.Application.Win32API
{
    /// <summary>The user32 functions the panes use for their host windows.</summary>
    public static class Win32NativeMethods
    {
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_LBUTTONUP = 0x0202;

        private const uint WINEVENT_OUTOFCONTEXT = 0;

        [DllImport("user32.dll")]
        public static extern int EnumWindows(EnumWindowsProc lpEnumFunc, int lParam);

        [DllImport("user32.dll")]
        public static extern int EnumChildWindows(IntPtr hWndParent, EnumWindowsProc lpEnumFunc, int lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll")]
        public static extern IntPtr GetActiveWindow();

        /// <summary>The client area's left and top are 0, so Width and Height hold its size.</summary>
        [DllImport("user32.dll")]
        public static extern bool GetClientRect(IntPtr hWnd, ref Rectangle lpRect);

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool BringWindowToTop(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll", EntryPoint = "SetWinEventHook")]
        private static extern IntPtr SetWinEventHookNative(uint eventMin, uint eventMax, IntPtr hmodWinEventProc,
                                                           WinEventDelegate lpfnWinEventProc, uint idProcess, uint idThread, uint dwFlags);

        /// <summary>
        /// Hooks the events of the given range out of context. The window argument only names the
        /// window the caller filters on; the hook itself covers all windows.
        /// </summary>
        public static IntPtr SetWinEventHook(uint eventMin, uint eventMax, IntPtr hWnd, WinEventDelegate lpfnWinEventProc,
                                             uint idProcess, uint idThread, uint dwFlags)
        {
            return SetWinEventHookNative(eventMin, eventMax, IntPtr.Zero, lpfnWinEventProc, idProcess, idThread, dwFlags | WINEVENT_OUTOFCONTEXT);
        }

        [DllImport("user32.dll")]
        public static extern bool UnhookWinEvent(IntPtr hWinEventHook);
    }
}
