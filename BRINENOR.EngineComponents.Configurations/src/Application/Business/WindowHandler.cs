/*
 * Wraps Win32 WinEvent hooks for one window. A hook can watch for the foreground event and report
 * it through a focus callback with an argument the caller supplies, or watch for the end of a move
 * or resize and report it through a callback with no arguments. The constructor decides which kind
 * an instance can hook, because each constructor creates only the native callback delegate for its
 * own kind. Hook methods store the target handle and callback before registering, and the private
 * event procedures compare each event's window with that handle, so events for other windows are
 * dropped. Unhook methods release the native hook and clear the stored state.
 */
using System;
using BRINENOR.EngineComponents.Configurations.Application.Win32API;

namespace BRINENOR.EngineComponents.Configurations.Application.Business
{
    public class WindowHandler
    {
        public delegate void GotFocusCallback(Object callbackArgs);
        public delegate void WindowResize();
        private const uint EVENT_SYSTEM_FOREGROUND = 3;
        private const uint EVENT_SYSTEM_MOVESIZESTART = 10;
        private const uint EVENT_SYSTEM_MOVESIZEEND = 11;

        /// <summary>
        /// Native callbacks are kept in fields so the delegates stay reachable for as long as the
        /// hook can still call them.
        /// </summary>
        private Win32API.WinEventDelegate procDelegate;
        private Win32API.WinEventDelegate windowProcDelegate;
        private GotFocusCallback gotFocusDelegate;
        private WindowResize windowResizeDelegate;
        private IntPtr hookHandle;
        private IntPtr windowHookHandler;
        private IntPtr currentWindowHandler;
        private IntPtr currentWindowWindowHandler;
        private Object callbackArgs;

        /// <summary>
        /// Creates only the foreground delegate, so an instance built this way is meant for
        /// HookWindowFocus; use the bool constructor for HookWindowResize.
        /// </summary>
        public WindowHandler()
        {
            procDelegate = new Win32API.WinEventDelegate(WinEventProc);
        }
        /// <summary>
        /// The argument's value is ignored; choosing this overload is what creates the move/resize
        /// delegate.
        /// </summary>
        public WindowHandler(bool resize)
        {
            windowProcDelegate = new Win32API.WinEventDelegate(WinResizeEventProc);
        }
        private bool isFocusHookActive;
        public bool IsFocusHookActive
        {
            get
            {
                return isFocusHookActive;
            }
            set
            {
                isFocusHookActive = value;
            }
        }
        public bool IsWindowHooked(IntPtr windowHandler)
        {
            return currentWindowHandler == windowHandler;
        }
        public void HookWindowFocus(GotFocusCallback gotFocusDelegate, IntPtr windowHandle, Object callbackArgs = null)
        {
            // The flag, callback and handle are set before the hook is registered, so an event
            // that arrives right after registration already finds them.
            IsFocusHookActive = true;
            this.gotFocusDelegate = gotFocusDelegate;
            this.callbackArgs = callbackArgs;
            currentWindowHandler = windowHandle;
            hookHandle = Win32NativeMethods.SetWinEventHook(EVENT_SYSTEM_FOREGROUND, 
                                                            EVENT_SYSTEM_FOREGROUND,
                                                            windowHandle,
                                                            procDelegate,
                                                            0, 0, 0);
        }
        public void HookWindowResize(WindowResize windowResizeDelegate, IntPtr windowHandle)
        {
            this.windowResizeDelegate = windowResizeDelegate;
            currentWindowWindowHandler = windowHandle;
            windowHookHandler = Win32NativeMethods.SetWinEventHook(EVENT_SYSTEM_MOVESIZEEND,
                                                                   EVENT_SYSTEM_MOVESIZEEND,
                                                                   windowHandle,
                                                                   windowProcDelegate,
                                                                   0, 0, 0);
        }
        public void UnhookWindowFocus()
        {
            // The native delegate is dropped here as well, so once unhooked an instance cannot
            // hook focus again; build a new WindowHandler instead.
            IsFocusHookActive = false;
            gotFocusDelegate = null;
            bool returnValue = Win32NativeMethods.UnhookWinEvent(hookHandle);
            currentWindowHandler = IntPtr.Zero;
            hookHandle = IntPtr.Zero;
            procDelegate = null;
        }
        public void UnhookWindowResize()
        {
            windowResizeDelegate = null;
            bool returnValue = Win32NativeMethods.UnhookWinEvent(windowHookHandler);
            currentWindowHandler = IntPtr.Zero;
            windowHookHandler = IntPtr.Zero;
            windowProcDelegate = null;
        }
        private void WinEventProc(IntPtr hWinEventHook, uint eventType, IntPtr hwnd, int idObject,
                                                   int idChild, uint dwEventThread, uint dwmsEventTime)
        {
            // Both checks are needed: the flag goes false on unhook, and the handle filter drops
            // foreground changes to any other window.
            if (IsFocusHookActive && currentWindowHandler == hwnd)
            {
                if (gotFocusDelegate != null)
                {
                    gotFocusDelegate(callbackArgs);
                }
            }
        }
        private void WinResizeEventProc(IntPtr hWinEventHook, uint eventType, IntPtr hwnd, int idObject,
                                                   int idChild, uint dwEventThread, uint dwmsEventTime)
        {
            if (currentWindowWindowHandler == hwnd)
            {
                if (windowResizeDelegate != null)
                {
                    windowResizeDelegate();
                }
            }
        }
    }
}
