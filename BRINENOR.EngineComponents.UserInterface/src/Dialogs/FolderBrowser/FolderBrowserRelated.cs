/*
 * Declares the COM IMalloc task-allocator interface under its standard IID for allocating and
 * freeing native memory, plus a handler signature for validation failures.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Windows.Forms;
using BRINENOR.EngineComponents.UserInterface.Dialogs.FolderBrowser;

namespace BRINENOR.EngineComponents.UserInterface.Dialogs.FolderBrowser
{
    [ComImport]
    [Guid("00000002-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IMalloc
    {
        /// <summary>
        /// PreserveSig returns raw native results instead of turning HRESULTs into exceptions;
        /// method order must match the COM vtable order.
        /// </summary>
        [PreserveSig]
        nint Alloc(nint cb);
        [PreserveSig]
        nint Realloc(nint pv, nint cb);
        [PreserveSig]
        void Free(nint pv);
        [PreserveSig]
        nint GetSize(nint pv);
        [PreserveSig]
        int DidAlloc(nint pv);
        [PreserveSig]
        void HeapMinimize();
    }

    public delegate void ValidateFailedEventHandler(object sender, ValidateFailedEventArgs args);
}
