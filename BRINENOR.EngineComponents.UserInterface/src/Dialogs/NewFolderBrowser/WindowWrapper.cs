namespace BRINENOR.EngineComponents.UserInterface.Dialogs.NewFolderBrowser
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// Represents the class which wich creates a Window wrapper.
    /// </summary>
    public class WindowWrapper : IWin32Window
    {
        private IntPtr _hwnd;

        /// <summary>
        /// Returns the active window of the calling thread, which can be wrapped here as a dialog
        /// owner.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GetActiveWindow();

        /// <summary>
        /// Initialize the new Window wrapper with.
        /// </summary>
        /// <param name="handle">The window handle to wrap.</param>
        public WindowWrapper(IntPtr handle)
        {
            // Any handle is accepted, including IntPtr.Zero. The wrapper never releases it.
            _hwnd = handle;
        }

        public IntPtr Handle
        {
            get { return _hwnd; }
        }
    }
}
