/*
 * Defines interop types for a native folder-browse call: a sequential struct laid out as its info
 * block, a callback delegate it can invoke, bit flags for its options, and event handler
 * signatures.
 */
using System;
using System.Runtime.InteropServices;
using NLog;

namespace BRINENOR.EngineComponents.UserInterface.Dialogs.FolderBrowser
{
    /// <summary>
    /// The int result is handed back to the native caller.
    /// </summary>
    internal delegate int BrowseCallBackProc(nint hwnd, int msg, nint lp, nint wp);

    /// <summary>
    /// Sequential layout keeps fields in declared order, so reordering or inserting fields would
    /// misalign the block native code reads.
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Sequential)]
    internal struct BrowseInfo
    {
        public nint hwndOwner;
        public nint pidlRoot;
        /// <summary>
        /// LPTStr marshals as a platform-character string pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.LPTStr)]
        public string displayname;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string title;
        public int flags;
        /// <summary>
        /// Marshalled as a native function pointer, so the delegate must stay referenced while
        /// native code may still call it.
        /// </summary>
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public BrowseCallBackProc callback;
        public nint lparam;
        /// <summary>
        /// Image index of the selected item, filled in by the native call.
        /// </summary>
        public int image;
    }

    /// <summary>
    /// Each value is a distinct bit and can be combined, e.g. ReturnOnlyFSDirs | NewDialogStyle
    /// gives 0x0041.
    /// </summary>
    [Flags]
    public enum BrowseFlags
    {
        ReturnOnlyFSDirs = 0x0001, 
        DontGoBelowDomain = 0x0002,
        ShowStatusText = 0x0004,
        ReturnFSancestors = 0x0008,
        EditBox = 0x0010,
        Validate = 0x0020,
        NewDialogStyle = 0x0040,
        BrowseIncludeURLs = 0x0080,
        AddUsageHint = 0x0100,
        NoNewFolderButton = 0x0200,
        BrowseForComputer = 0x1000,
        BrowseForPrinter = 0x2000,
        IncludeFiles = 0x4000,
        ShowShareable = 0x8000,
    }

    public delegate void FolderSelChangedEventHandler(object sender, FolderSelChangedEventArgs e);
    public delegate void IUnknownObtainedEventHandler(object sender, IUnknownObtainedEventArgs args);
}
