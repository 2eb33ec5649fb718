/*
 * Clears the Office Clipboard task pane by simulating mouse clicks on it. Clear opens the pane
 * with the ShowClipboard command if it is hidden. It then finds the pane's window by class name
 * among the windows enumerated from the application's main window and brings it forward. Next it
 * sends two left-button down and up pairs at a fixed client point built by GetParams. Finally it
 * runs ShowClipboard again only when the pane was hidden at the start.
 */
namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Clipboard
{
    using System.Linq;

    using BRINENOR.EngineComponents.Configurations.Application.Win32API;
    using BRINENOR.EngineComponents.CommonLibrary.Logging;

    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;

    using NLog;

    /// <summary>
    ///  Clipboard utilities
    /// </summary>
    public class PPClipboard
    {
        private Application application;
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public PPClipboard(Application application)
        {
            this.application = application;
        }

        /// <summary>
        /// Clears clipboard
        /// </summary>
        public void Clear()
        {
            CommandBar commandbar = application.CommandBars["Office Clipboard"];

            // Visibility is captured before the pane is opened, so the restore step at the end
            // knows the state on entry.
            bool isClipboardVisible = commandbar.Visible;
            if (!commandbar.Visible)
            {
                application.CommandBars.ExecuteMso("ShowClipboard");
            }
            
            EnumWindows enumWindows = new EnumWindows();
            enumWindows.GetWindows(new System.IntPtr(this.application.HWND));
            // Only the first window with this class name is used. If none is found, the clicks are
            // skipped and only a debug message is logged.
            EnumWindowsItem enumWindowsItem = enumWindows.Items.FirstOrDefault(e => e.ClassName == "bosa_sdm_Mso96");
            var hwndCustom = enumWindowsItem != null ? enumWindowsItem.Handle : System.IntPtr.Zero;

            if (hwndCustom == System.IntPtr.Zero)
            {
                LoggerX.LogDebugX(logger, "Cannot find Clipboard window");
            }
            else
            {
                Win32NativeMethods.SetForegroundWindow(new System.IntPtr(this.application.HWND));
                Win32NativeMethods.BringWindowToTop(hwndCustom);

                // Perform mouse button click on the "X" button of Clipboard Task Pane
                Win32NativeMethods.SendMessage(hwndCustom, Win32NativeMethods.WM_LBUTTONDOWN, 0, GetParams(120, 18));
                // Each down and up pair forms one click. SendMessage waits for the window to
                // process each message before the next one is sent.
                Win32NativeMethods.SendMessage(hwndCustom, Win32NativeMethods.WM_LBUTTONUP, 0, GetParams(120, 18));
                Win32NativeMethods.SendMessage(hwndCustom, Win32NativeMethods.WM_LBUTTONDOWN, 0, GetParams(120, 18));
                Win32NativeMethods.SendMessage(hwndCustom, Win32NativeMethods.WM_LBUTTONUP, 0, GetParams(120, 18));

                LoggerX.LogDebugX(logger, "Clipboard Mouse button message sent");
            }

            // The command runs a second time only when the pane was hidden on entry, so a pane the
            // user already had open is left as it was.
            if (!isClipboardVisible)
            {
                application.CommandBars.ExecuteMso("ShowClipboard");
            }
        }

        #region Private Function(s)

        /// <summary>
        /// Packs two values into an lParam, with nHiWord in the high 16 bits and nLoWord in the low
        /// 16. For mouse messages the low word is x and the high word is y, in client coordinates.
        /// Example: GetParams(120, 18) = 18 * 65536 + 120 = 1179768.
        /// </summary>
        private int GetParams(int nLoWord, int nHiWord)
        {
            return nHiWord * 65536 + nLoWord;
        }

        #endregion Private Function(s)
    }
}
