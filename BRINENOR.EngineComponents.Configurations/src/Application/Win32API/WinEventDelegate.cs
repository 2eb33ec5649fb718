using System;

namespace BRINENOR.EngineComponents.Configurations.Application.Win32API
{
    /// <summary>Callback of user32 SetWinEventHook.</summary>
    public delegate void WinEventDelegate(IntPtr hWinEventHook, uint eventType, IntPtr hwnd, int idObject,
                                          int idChild, uint dwEventThread, uint dwmsEventTime);
}
