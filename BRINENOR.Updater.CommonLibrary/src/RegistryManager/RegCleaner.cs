/*
 * Removes the registry values of an installed profile: under a specific user's hive in HKEY_USERS
 * when the profile path names a user that resolves to a SID, otherwise under each value's own base
 * key. The SID is resolved once in the constructor from the third backslash-separated segment of
 * the installed profile path, and Clean counts the entries it processes while collecting failures
 * into a second wrapper.
 */
namespace BRINENOR.Updater.CommonLibrary.RegistryManager
{
    using System;
    using System.DirectoryServices;
    using System.Security.Principal;
    using Microsoft.Win32;
    using BRINENOR.Updater.CommonLibrary.Logging;
    using System.Management;
    using BRINENOR.Updater.CommonLibrary.Profile;

    public class RegCleaner
    {
        private string installedProfilePath;
        private string sid;

        public RegCleaner(string installedProfilePath)
        {
            this.installedProfilePath = installedProfilePath;
            this.sid = this.GetSidForPath(installedProfilePath);
        }

        private string GetSidForPath(string installedProfilePath)
        {
            var userName = this.ExtractUserNameFromPath(installedProfilePath);
            if (string.IsNullOrEmpty(userName))
            {
                // An empty SID makes Clean fall back to each value's BaseKey.
                return string.Empty;
            }

            var ntAccount = new NTAccount(userName);
            // Only an empty name or an unmapped account falls back to an empty SID; other errors
            // from the lookup propagate to the constructor.
            try
            {
                var sid = (SecurityIdentifier)ntAccount.Translate(typeof(SecurityIdentifier));
                return sid.ToString();
            }
            catch (IdentityNotMappedException)
            {
            }

            return string.Empty;
        }

        private string ExtractUserNameFromPath(string installedProfilePath)
        {
            if (string.IsNullOrEmpty(installedProfilePath))
            {
                return string.Empty;
            }

            // For example, C:\Users\someone\AppData splits into C:, Users, someone and AppData, so
            // someone is taken; a path with fewer than three segments gives an empty name.
            var splittedPath = installedProfilePath.Split('\\');
            if (splittedPath.Length > 2)
            {
                return splittedPath[2];
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns regCount plus the number of entries handled without an exception, e.g. 5 passed
        /// in and three such entries give 8; an entry whose key does not exist still counts.
        /// </summary>
        internal int Clean(FileListWrapper installedProfile, int fileIndex, FileListWrapper deletedProfile, int regCount)
        {
            foreach (RegistryValue value in installedProfile.RegistryEntries)
            {
                try
                {
                    RegistryKey key = null;
                    if (string.IsNullOrEmpty(this.sid))
                    {
                        key = value.BaseKey.OpenSubKey(value.SubKey, true);
                    }
                    else
                    {
                        // The subkey is looked up under HKEY_USERS\<sid>, so value.BaseKey is
                        // ignored in this branch.
                        key = Registry.Users.OpenSubKey(this.sid + "\\" + value.SubKey, true);
                    }

                    if (key != null)
                    {
                        // Passing false means a value that is already absent is not an error.
                        key.DeleteValue(value.Name, false);
                        value.CleanupKey();
                        key.Dispose();
                    }

                    regCount++;
                }
                catch (Exception ex)
                {
                    // A failed entry is recorded in deletedProfile, logged and shown in a modal
                    // message box that blocks until it is dismissed.
                    deletedProfile.RegistryEntries.Add(value);
                    if (value != null)
                    {
                        SharedLogger.Instance.WriteInfo("Cannot delete key " + value.Key + " " + value.Name + Environment.NewLine + ex.Message + ex.StackTrace);
                        System.Windows.Forms.MessageBox.Show("Cannot delete key " + value.Key + " " + value.Name + Environment.NewLine + ex.Message + ex.StackTrace);
                    }
                }
            }

            return regCount;
        }
    }
}
