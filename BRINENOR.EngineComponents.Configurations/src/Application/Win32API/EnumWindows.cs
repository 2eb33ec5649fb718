using BRINENOR.EngineComponents.CommonLibrary.Logging;
using System;

namespace BRINENOR.EngineComponents.Configurations.Application.Win32API
{
    /// <summary>
    /// Represents a hierarchy of window handles (HWNDs). You can get a top-level window
    /// hierarchy by specifying its hWndParent.
    /// Use the GetWindows  method to get the list of handles.
    /// Use the Items property to access the list.
    /// </summary>
    
    public class EnumWindows
    {
        #region Gets the list of window handles (HWNDs)

        /// <summary>
        /// Gets the list of window handles (HWNDs).
        /// </summary>
        public EnumWindowsCollection Items
        {
            // Null until GetWindows has been called.
            get { return items; }
        }

        private EnumWindowsCollection items = null;


        #endregion


        #region Creates list of window handles

        /// <summary>
        /// Gets all top-level windows in the system.
        /// </summary>
        public void GetWindows()
        {
            // Each call replaces the list instead of appending to it.
            items = new EnumWindowsCollection();  //Clear the list

            Win32NativeMethods.EnumWindows(new EnumWindowsProc(WindowEnum), 0); //Enumerate windows
        }


        /// <summary>
        /// Gets all child windows under the specified parent.
        /// </summary>
        /// <param name="hWndParent">Specifies the parent window.</param>
        public void GetWindows(IntPtr hWndParent)
        {
            items = new EnumWindowsCollection();  //Clear the list

            Win32NativeMethods.EnumChildWindows(hWndParent, new EnumWindowsProc(WindowEnum), 0); //Enumerate windows
        }
        #endregion

        #region Adds handles to items list
        /// <summary>
        /// The native callback continues on nonzero and stops on zero, so this maps the result of
        /// OnWindowEnum onto that.
        /// </summary>
        private int WindowEnum(IntPtr hWnd, int lParam)
        {
            if (OnWindowEnum(hWnd))
            {
                return 1;
            }
            else
            {
                return 0;

            }
        }
        /// <summary>
        /// Override to filter handles. Returning false stops the enumeration, and an override that
        /// skips base adds nothing to Items.
        /// </summary>
        protected virtual bool OnWindowEnum(IntPtr hWnd)
        {
            items.Add(hWnd);  //Add window to list 

            return true;  //Continue enumeration
        }

        #endregion 
    }
}
