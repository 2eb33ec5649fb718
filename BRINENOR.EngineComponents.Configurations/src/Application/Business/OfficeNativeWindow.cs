/*
 * Wraps an existing window by its handle and raises Resize when that window reports WM_SIZE with a
 * maximized or restored state, so listeners can lay out again after those changes.
 */
using System;
using System.Windows.Forms;

namespace BRINENOR.EngineComponents.Configurations.Application.Business
{
    public class OfficeNativeWindow : NativeWindow
    {
        public delegate void WindowResizeHandler();
        public event WindowResizeHandler Resize;
        int WM_SIZE = 0x05;
        int SIZE_MAXIMIZED = 2;
        int SIZE_RESTORED = 0;
        public OfficeNativeWindow(IntPtr owner)
        {
            AssignHandle(owner);
        }
        protected void OnResize()
        {
            if (Resize != null)
            {
                Resize();
            }
        }
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_SIZE)
            {
                // Minimizing and other size kinds pass through without raising Resize, and
                // base.WndProc still runs for every message.
                if (m.WParam == (IntPtr)SIZE_MAXIMIZED || m.WParam == (IntPtr)SIZE_RESTORED)
                {
                    OnResize();
                }            
            }
            base.WndProc(ref m);  
        }
    }
}
