/*
 * Wraps user32 to find and drive other windows. EnumWindows collects the handles of a parent's
 * child windows into an EnumWindowsCollection, and each EnumWindowsItem looks up its window class
 * on demand. The SendMessage overloads differ only in how lParam is marshaled, so one message can
 * carry an int, a pointer, a writable text buffer or a string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace BRINENOR.Updater.CommonLibrary.Shell
{
    /// <summary>
    /// The user32 calls and messages NativeMethodsHelper sends (Windows only).
    /// </summary>
    internal static class NativeMethods
    {
        public const int WM_SETTEXT = 0x000C;
        public const int WM_GETTEXT = 0x000D;
        public const int WM_GETTEXTLENGTH = 0x000E;
        public const int WM_CLOSE = 0x0010;
        public const int WM_SETFOCUS = 0x0007;
        public const int WM_KEYDOWN = 0x0100;
        public const int VK_RETURN = 0x0D;

        public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// The StringBuilder is marshaled as a writable buffer that the target window fills, so its
        /// capacity must cover the text plus a terminating null.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, StringBuilder lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, string lParam);

        [DllImport("user32.dll")]
        public static extern bool EnumChildWindows(IntPtr hWndParent, EnumWindowsProc lpEnumFunc, IntPtr lParam);
    }

    /// <summary>
    /// The child windows of a window, in the order user32 enumerates them.
    /// </summary>
    public class EnumWindows
    {
        public EnumWindowsCollection Items { get; private set; }

        /// <summary>
        /// Replaces Items on every call, so earlier results are dropped; Items stays null until the
        /// first call. The callback returns true to keep user32 enumerating, and EnumChildWindows
        /// also visits children of children.
        /// </summary>
        public void GetWindows(IntPtr hWndParent)
        {
            Items = new EnumWindowsCollection();
            NativeMethods.EnumChildWindows(hWndParent, (hWnd, lParam) => { Items.Add(new EnumWindowsItem(hWnd)); return true; }, IntPtr.Zero);
        }
    }

    public class EnumWindowsCollection : List<EnumWindowsItem>
    {
    }

    public class EnumWindowsItem
    {
        public EnumWindowsItem(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; private set; }

        public string ClassName
        {
            get
            {
                // GetClassName returns the number of characters copied, or zero on failure such as
                // a handle whose window is gone, and zero maps to an empty string. The name is
                // queried afresh on every read.
                var name = new StringBuilder(260);
                return NativeMethods.GetClassName(Handle, name, name.Capacity) > 0 ? name.ToString() : string.Empty;
            }
        }
    }
}
