using System;

namespace BRINENOR.EngineComponents.Configurations.Application.Win32API
{
    /// <summary>Callback of user32 EnumWindows/EnumChildWindows; a non-zero result continues.</summary>
    public delegate int EnumWindowsProc(IntPtr hWnd, int lParam);
}
