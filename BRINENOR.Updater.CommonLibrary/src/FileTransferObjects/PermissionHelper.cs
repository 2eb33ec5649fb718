/*
 * Grants the Everyone group access to local files and directories, and checks whether a
 * directory's ACL already names it. Each public method first resolves the group's account name for
 * the current system language. It returns early when the path is missing or the name can't be
 * resolved, then logs and swallows any exception, so the two grant methods give callers no error
 * signal.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using BRINENOR.Updater.CommonLibrary.Logging;
using System.Linq;
using System.IO;

namespace BRINENOR.Updater.CommonLibrary.FileTransferObjects
{
    public static class PermissionHelper
    {
        /// <summary>
        /// localized "Everyone" string
        /// </summary>
        private static string GetEveryoneIdentity()
        {
            SecurityIdentifier sidEveryone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            NTAccount ntAccountEveryone = sidEveryone.Translate(typeof(NTAccount)) as NTAccount;
            if (null != ntAccountEveryone)
            {
                return ntAccountEveryone.ToString();
            }
            return null;
        }

        /// <summary>
        /// Adds an Allow rule giving Everyone full control of one existing file, with no
        /// inheritance flags.
        /// </summary>
        public static void AddEveryoneToFile(string fileName)
        {

            try
            {
                string everyoneAccountPath = GetEveryoneIdentity();
                if (!File.Exists(fileName) || everyoneAccountPath == null)
                {
                    return;
                }

                SharedLogger.Instance.WriteInfo("AddEveryoneToFile:" + fileName);
                // Reads the current ACL, appends the rule and writes the whole ACL back; until
                // SetAccessControl runs, the change exists only in memory.
                FileSecurity fSecurity = File.GetAccessControl(fileName);
                fSecurity.AddAccessRule(new FileSystemAccessRule(everyoneAccountPath, FileSystemRights.FullControl,
                                                        AccessControlType.Allow));


                File.SetAccessControl(fileName, fSecurity);
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
            }
        }

        /// <summary>
        /// Adds an Allow rule for Everyone to an existing directory. It covers reading, writing,
        /// appending, executing, attributes, deleting and reading permissions, but not changing
        /// permissions or taking ownership.
        /// </summary>
        public static void AddEveryoneToDirectory(string dirPath)
        {
            try
            {
                string everyoneAccountPath = GetEveryoneIdentity();
                if (!Directory.Exists(dirPath) || everyoneAccountPath == null)
                {
                    return;
                }
                SharedLogger.Instance.WriteInfo("AddEveryoneToDirectory:" + dirPath);
                DirectorySecurity addDirPerm = Directory.GetAccessControl(dirPath);
                // ContainerInherit plus ObjectInherit with no propagation flags applies the rule
                // to the directory itself, its subdirectories and its files.
                addDirPerm.AddAccessRule(new FileSystemAccessRule(everyoneAccountPath,
                                                        FileSystemRights.ReadData |
                                                        FileSystemRights.WriteData |
                                                        FileSystemRights.AppendData |
                                                        FileSystemRights.ReadExtendedAttributes |
                                                        FileSystemRights.WriteExtendedAttributes |
                                                        FileSystemRights.ExecuteFile |
                                                        FileSystemRights.ReadAttributes |
                                                        FileSystemRights.WriteAttributes |
                                                        FileSystemRights.Delete |
                                                        FileSystemRights.ReadPermissions |
                                                        FileSystemRights.Synchronize,
                                                        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                                                        PropagationFlags.None,
                                                        AccessControlType.Allow));


                Directory.SetAccessControl(dirPath, addDirPerm);
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
            }
        }

        /// <summary>
        /// Returns true when any rule on the directory, explicit or inherited, names Everyone,
        /// whatever its rights and whether it allows or denies. A missing directory, an unresolved
        /// name or any exception gives false.
        /// </summary>
        public static bool HasDirectoryEveryoneAccess(string dirPath)
        {
            try
            {
                SharedLogger.Instance.WriteInfo("HasDirectoryEveryoneAccess:: " + dirPath);
                string strEveryoneAccount = GetEveryoneIdentity();
                if (!Directory.Exists(dirPath) || strEveryoneAccount == null)
                {
                    return false;
                }

                // Rules are requested as NTAccount identities so they can be compared with the
                // translated name; == is an exact, case-sensitive comparison.
                var hasAccess = Directory.GetAccessControl(dirPath)
                                         .GetAccessRules(true, true, typeof(NTAccount)).Cast<FileSystemAccessRule>()
                                         .Any(acr => acr.IdentityReference.Value == strEveryoneAccount);

                SharedLogger.Instance.WriteInfo("HasDirectoryEveryoneAccess:: return: " + hasAccess);
                return hasAccess;
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
            }
            return false;
        }
    }
}
