/*
 * Declares the OLE message filter interface by its standard IID, so COM calls the implementer when
 * a call arrives, a call is rejected, or a message waits.
 */
using System;
using System.Runtime.InteropServices;

namespace BRINENOR.EngineComponents.Configurations.Interfaces
{
    /// <summary>
    /// The OLE message filter (IMessageFilter of ole32) that MessageFilter registers through
    /// CoRegisterMessageFilter.
    /// </summary>
    [ComImport, Guid("00000016-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMessageFilter
    {
        /// <summary>
        /// PreserveSig hands each int back to COM as it is, without turning results into
        /// exceptions.
        /// </summary>
        [PreserveSig]
        int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo);

        [PreserveSig]
        int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType);

        [PreserveSig]
        int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType);
    }
}
