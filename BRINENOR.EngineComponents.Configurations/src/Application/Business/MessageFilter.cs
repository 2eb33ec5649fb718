using System;
using System.Runtime.InteropServices;
using BRINENOR.EngineComponents.Configurations.Interfaces;

namespace BRINENOR.EngineComponents.Configurations.Application.Business
{
    /// <summary>
    /// COM message filter that keeps retrying calls a busy server rejects, instead of showing the
    /// busy dialog.
    /// </summary>
    public class MessageFilter : IMessageFilter
    {
        [DllImport("Ole32.dll")]
        private static extern
            int CoRegisterMessageFilter(IMessageFilter newFilter, out IMessageFilter oldFilter);
        
        private static int callsCount = 0;
        private static bool isRegistered = false;
        
        /// <summary>
        /// Reference counted: only the first Register installs the filter, and a matching number of
        /// Revoke calls removes it. The filter it replaced is not kept, and Revoke installs none in
        /// its place.
        /// </summary>
        public static void Register()
        {
            if (callsCount <= 0)
            {
                callsCount = 0;
                IMessageFilter newFilter = new MessageFilter();
                IMessageFilter oldFilter = null;
                CoRegisterMessageFilter(newFilter, out oldFilter);
                isRegistered = true;
            }
            callsCount++;
        }

        public static void Revoke()
        {
            // Extra Revoke calls clamp the count at zero and register null again.
            callsCount--;
            if (callsCount <= 0)
            {
                callsCount = 0;
                IMessageFilter oldFilter = null;
                CoRegisterMessageFilter(null, out oldFilter);
                isRegistered = false;
            }
        }

        public static string IsRegistered
        {
            get
            {
                return isRegistered ? "REGISTERED" : "UNREGISTERED";
            }
        }

        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller,
                                int dwTickCount, IntPtr lpInterfaceInfo)
        {
            // 0 (SERVERCALL_ISHANDLED) accepts every incoming call.
            return 0;
        }

        //
        // Retries the call that bombed. For complicated VB and other reetrancy scenarios,
        // Always not retry call may be appropriate. To handle, return -1 immediately here.
        //
        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            // Is the thing we called busy
            if (dwRejectType == 2)
            {
                // A value from 0 to 99 retries at once, so a busy server is retried repeatedly
                // until it accepts. Returning -1 cancels the call, which then fails.
                return 1;
            }
            else
                return -1;
        }

        //
        // Window handle to an application becomes hung or unresponsive while a
        // COM server is waiting for an incoming COM call to be handled.
        // This enables apps to do the successfully pump the call. If we
        // returned anything other than 2, the original unmodified COM busy dlg shows.
        //
        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            return 2;
        }
    }
}
