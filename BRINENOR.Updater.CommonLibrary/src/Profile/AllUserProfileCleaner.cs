/*
 * Extends Cleaner so that a cleanup also covers every user profile on the machine, not only the
 * current one. At construction, if the current Windows identity passes IsLocalAdmin, it lists the
 * folders under the users root. For each folder it adds the path where that user's installed-files
 * list would be, reusing the current user's relative sub path. Registry entries are then removed
 * by a RegCleaner created for each content file instead of by the base class loop. Without
 * administrator rights an error is logged, and only the paths the base constructor registered are
 * cleaned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using BRINENOR.Updater.CommonLibrary.Logging;
using BRINENOR.Updater.CommonLibrary.RegistryManager;
using BRINENOR.Updater.CommonLibrary.Security;
namespace BRINENOR.Updater.CommonLibrary.Profile {
    using Resources = BRINENOR.Updater.CommonLibrary.Resources.SDResourceProvider;
    public class AllUserProfileCleaner : Cleaner {

        public AllUserProfileCleaner() {
            // Runs after the base constructor has filled InstalledFilesPath, so the per-user paths
            // are added next to the current-user and all-users entries.
            this.AddAllUserInstalledFilesPath();
        }

        protected override int CleanRegistryEntries(FileListWrapper installedProfile, int fileIndex, FileListWrapper deletedProfile, int regCount, string installedProfilePath) {
            // The returned count replaces regCount, so the base Clean reports whatever RegCleaner
            // says it removed.
            var regCleaner = new RegCleaner(installedProfilePath);

            regCount = regCleaner.Clean(installedProfile, fileIndex, deletedProfile, regCount);
            return regCount;
        }

        private void AddAllUserInstalledFilesPath() {
            //Get all user information folder for the current machines.
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            if (identity.IsLocalAdmin()) {
                var allUserDirectories = GetAllUserDirectoriesForCurrentMachine();
                if (allUserDirectories != null) {
                    allUserDirectories.ForEach(item => {
                        var installedPath = CreateInstalledPath(item.FullName);
                        // Dictionary.Add throws on a repeated key, so a path that is already
                        // registered, including one from the base constructor, is skipped instead.
                        if (!this.InstalledFilesPath.ContainsKey(installedPath)) {
                            this.InstalledFilesPath.Add(installedPath, Resources.Instance.CleanUpResourceText.DeletingUsersContent);
                        }
                    });
                }
            }
            else {
                SharedLogger.Instance.WriteError(Resources.Instance.CleanUpResourceText.UserIsNotAdminOnlyLocalCleanupWillHappen);
            }
        }
        /// <summary>
        /// Get all the user information from the current machine using the common application user path: (i.e.:\Users)
        /// </summary>
        /// <returns>List of all the user information for each user in the machines</returns>
        private List<DirectoryInfo> GetAllUserDirectoriesForCurrentMachine() {
            string rootFolder = GetUserRootFolder();
            var baseDirectoryInfo = new DirectoryInfo(rootFolder);
            // Only direct children of the users root are taken, and each one is treated as a
            // profile folder whatever it holds.
            var directories = baseDirectoryInfo.GetDirectories("*", SearchOption.TopDirectoryOnly);
            return directories.ToList();
        }
        private string CreateInstalledPath(string userPath) {
            string path = string.Empty;
            string directorySubPath = ApplicationSettings.CurrentUserInstalledFilesPath;
            // Segments 0 to 2 are taken as drive, users root and user name and are dropped, and
            // the rest is appended to userPath. For example, with a sub path of
            // C:\Users\name\AppData\Local\list.xml and a userPath of C:\Users\other, the result is
            // C:\Users\other\AppData\Local\list.xml. With three or fewer segments the empty string
            // is returned.
            var folders = directorySubPath.Split('\\');
            if (folders.Length > 3) {
                var newPathFolders = folders.Where((item, index) => index > 2);
                path = Path.Combine(userPath, Path.Combine(newPathFolders.ToArray()));
            }            
            return path;
        }

        private string GetUserRootFolder() {
            string rootFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);

            string testAppDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            //i.e.: @"C:\Users\UserName\AppData\Local" => [@"C", "Users","UserName","AppData","Local"]
            if (!string.IsNullOrEmpty(testAppDataPath)) {
                var pathFolder = testAppDataPath.Split('\\');
                // Joins the root of the system folder's drive with the second segment of the local
                // application data path. If that path is empty or has no backslash, the user
                // profile folder itself is returned.
                var pathRoot = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System));
                if (pathFolder != null && pathFolder.Length > 1 && !string.IsNullOrEmpty(pathRoot)) {
                    rootFolder = Path.Combine(pathRoot, pathFolder[1]);
                }
            }
            return rootFolder;
        }
    }
}
