/*
 * Keeps one focus hook and one resize hook per window, in static dictionaries keyed by the handle
 * that GetActiveWindow returns at the moment of each call. Initialize stores the shared callbacks
 * once, and the Add methods hand them to a new WindowHandler. Initialize must therefore run first,
 * or the hooks carry a null callback and never fire. The Remove and Clear methods unhook each
 * handler before dropping its entry.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows;
using BRINENOR.EngineComponents.Configurations.Application.Win32API;

#endregion

namespace BRINENOR.EngineComponents.Configurations.Application.Business
{
    public static class WindowHandlerManager
    {
        private static WindowHandler.GotFocusCallback GotFocusHandler;
        private static WindowHandler.WindowResize WindowResizeHandler;
        private static Dictionary<IntPtr, WindowHandler> windowHandlersDictionary = new Dictionary<IntPtr, WindowHandler>();
        private static Dictionary<IntPtr, WindowHandler> windowResizeHandlersDictionary = new Dictionary<IntPtr, WindowHandler>();

        /// <summary>
        /// Only the first call takes effect; later calls leave the first callback in place.
        /// </summary>
        public static void Initialize(WindowHandler.GotFocusCallback callback)
        {
            if (GotFocusHandler == null)
            {
                GotFocusHandler = callback.Invoke;
            }
        }
        public static void Initialize(WindowHandler.WindowResize callback)
        {
            if (WindowResizeHandler == null)
            {
                WindowResizeHandler = callback.Invoke;
            }
        }
        public static void AddWindowHandler(Object callbackArgs = null)
        {
            // The window is whichever one is active now, so adding again for a window already
            // registered does nothing.
            IntPtr windowHandle = Win32NativeMethods.GetActiveWindow();
            if (!windowHandlersDictionary.ContainsKey(windowHandle))
            {
                WindowHandler windwoHandler = new WindowHandler();
                windwoHandler.HookWindowFocus(GotFocusHandler, windowHandle, callbackArgs);
                windowHandlersDictionary.Add(windowHandle, windwoHandler);
            }
        }
        public static void RemoveWindowHandler()
        {
            // The lookup uses the window active at this moment; if a different window is active,
            // the hook registered earlier stays in place.
            IntPtr windowHandle = Win32NativeMethods.GetActiveWindow();
            if (windowHandlersDictionary.ContainsKey(windowHandle))
            {
                windowHandlersDictionary[windowHandle].UnhookWindowFocus();
                windowHandlersDictionary.Remove(windowHandle);
            }
        }
        public static void AddWindowResizeHandler()
        {
            IntPtr windowHandle = Win32NativeMethods.GetActiveWindow();
            if (!windowResizeHandlersDictionary.ContainsKey(windowHandle))
            {
                // The bool overload is required here because only it creates the move/resize
                // callback delegate.
                WindowHandler windwoHandler = new WindowHandler(true);
                windwoHandler.HookWindowResize(WindowResizeHandler, windowHandle);
                windowResizeHandlersDictionary.Add(windowHandle, windwoHandler);
            }
        }
        public static void RemoveWindowResizeHandler()
        {
            IntPtr windowHandle = Win32NativeMethods.GetActiveWindow();
            if (windowResizeHandlersDictionary.ContainsKey(windowHandle))
            {
                windowResizeHandlersDictionary[windowHandle].UnhookWindowResize();
                windowResizeHandlersDictionary.Remove(windowHandle);
            }
        }

        public static void ClearHandlers()
        {
            if (windowHandlersDictionary == null && windowHandlersDictionary.Count == 0) return;
            // Each handler is unhooked before the dictionary is emptied, so no native hook is left
            // registered without an entry that could release it.
            foreach (var windwoHandler in windowHandlersDictionary.Values)
            {
                windwoHandler.UnhookWindowFocus();
            }
            windowHandlersDictionary.Clear(); 
        }
        public static void ClearResizeHandlers()
        {
            if (windowResizeHandlersDictionary == null && windowResizeHandlersDictionary.Count == 0) return;
            foreach (var windwoHandler in windowResizeHandlersDictionary.Values)
            {
                windwoHandler.UnhookWindowResize();
            }
            windowResizeHandlersDictionary.Clear();
        }
    }
}
