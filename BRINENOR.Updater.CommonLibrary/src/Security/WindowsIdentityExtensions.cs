using System.Security.Principal;

namespace BRINENOR.Updater.CommonLibrary.Security
{
    public static class WindowsIdentityExtensions
    {
        /// <summary>
        /// True when the identity is in the local Administrators group.
        /// </summary>
        public static bool IsLocalAdmin(this WindowsIdentity identity)
        {
            return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
